using System.Data;
using System.Collections.Generic;
using Configuration.Generator.Shared.XmlModels;
using System.Linq;
using UI.Core.Factory.Controls;

namespace UI.Core.Factory.Extensions
{
    public static class DynamicTableExtensions
    {
        /// <summary>
        /// columns and indexedColumnControls match by index. At least one column is required, since
        /// columns[0] gives the row count. Every column needs a non-null control, because First
        /// throws otherwise.
        /// </summary>
        public static void FillColumnsAndRows(this DataTable dataTable, IList<TableControlColumn> columns,
            IList<ControlBase[]> indexedColumnControls)
        {
            for (var columnIndex = 0; columnIndex < columns.Count; columnIndex++)
            {
                dataTable.Columns.Add(new DataColumn( columns[columnIndex].Name, indexedColumnControls[columnIndex].First(x => x != null).GetType())
                    {AllowDBNull = true});
            }

            for (var rowIndex = 0;
                rowIndex < columns[0].UiControls.Count;
                rowIndex++)
            {
                var controls = new object[columns.Count];

                for (var columnIndex = 0;
                    columnIndex < columns.Count;
                    columnIndex++)
                {
                    controls[columnIndex] = indexedColumnControls[columnIndex][rowIndex];
                }

                dataTable.Rows.Add(controls);
            }
        }
    }
}
