// DataTables2: the jQuery DataTable of Pages/JQueryDataTables.razor, on its table #dt2, with rows from a JSON file.
window.DataTables2 = {
    table: null,

    buildDataTable(url) {
        this.table = $('#dt2').DataTable({
            ajax: { url: url, dataSrc: '' },
            columns: [{ data: 'date' }, { data: 'temperatureC' }, { data: 'summary' }]
        });
    },

    refreshDataTable(url) {
        this.table.ajax.url(url).load();
    },

    destroyDataTable() {
        this.table.destroy();
    }
};
