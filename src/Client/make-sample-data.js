// Writes wwwroot/sample-data/weather{1000,5000,10000,20000,40000}.json, the larger files that the
// jquery Datatables page loads, in the shape of weather.json: one day a row from 2022-01-06.
const fs = require('fs');
const path = require('path');

const summaries = ['Freezing', 'Bracing', 'Chilly', 'Cool', 'Mild', 'Warm', 'Balmy', 'Hot', 'Sweltering', 'Scorching'];

for (const count of [1000, 5000, 10000, 20000, 40000]) {
    const rows = Array.from({ length: count }, (_, day) => ({
        date: new Date(Date.UTC(2022, 0, 6 + day)).toISOString().slice(0, 10),
        temperatureC: Math.floor(Math.random() * 75) - 20,
        summary: summaries[Math.floor(Math.random() * summaries.length)]
    }));
    fs.writeFileSync(path.join(__dirname, 'wwwroot', 'sample-data', `weather${count}.json`), JSON.stringify(rows));
}
