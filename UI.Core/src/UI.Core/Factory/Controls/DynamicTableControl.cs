/*
 * Turns a TableControl description into a table control that also keeps the preset Id. The columns
 * must have equal, non-zero item counts and unique names. Each cell is then generated as a
 * control, and each column must hold a single control type. A failed check sends a failure
 * notification through the Messenger and returns an empty table named EMPTY instead of throwing.
 * Otherwise the cells are loaded by FillColumnsAndRows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Communication.Events.Notification;
using UI.Core.EventMessenger;
using UI.Core.Factory.Extensions;

namespace UI.Core.Factory.Controls
{
    public class DynamicTableControl : ControlBase
    {
        public override ControlType ControlType => ControlType.DynamicTable;

        private DataTable _dataTable;
        public DataTable DataTable { get => _dataTable; set => SetProperty(ref _dataTable, value); }

        private int _presetId;
        public int PresetId { get => _presetId; set => SetProperty(ref _presetId, value); }

        public static DynamicTableControl Create(TableControl tableControl)
        {
            return new DynamicTableControl()
            {
                DataTable = GenerateDataTable(tableControl),
                PresetId = tableControl.PresetId,
            };
        }


        private static DataTable GenerateDataTable(TableControl table)
        {
            // Runs before any indexing, so Columns[0] below exists and every column has as many
            // items as the first.
            if (!ColumnsRowCountIsValid(table.Columns))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("Unable to load table.\nInvalid columns amounts of items (must be equal and not empty). \n" +
                                                                             $"Column Names: \n{GetColumnNamesToString(table.Columns)}"));
                return new DataTable("EMPTY");
            }

            if (!ColumnNamesAreUnique(table.Columns))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("Unable to load table.\nTable column names must be unique. \n" +
                                                                             $"Column Names: \n{GetColumnNamesToString(table.Columns)}"));
                return new DataTable("EMPTY");
            }

            // Taking the count from the first column is enough because the check above made all
            // counts equal.
            var rowCount = table.Columns[0].UiControls.Count;
            // Column-major: the first index is the column and the second the row, and the array is
            // passed in this shape to FillColumnsAndRows.
            var indexedTableControlColumns = new ControlBase[table.Columns.Count][];

            for (var i = 0; i < table.Columns.Count; i++)
            {
                indexedTableControlColumns[i] = new ControlBase[rowCount];
                for (var j = 0; j < rowCount; j++)
                {
                    indexedTableControlColumns[i][j] = Generators.GenerateControl(table.Columns[i].UiControls[j], true);
                }
                // Each column is checked right after its cells are built, so once one column
                // fails, no later column's cells are generated.
                if (!ColumnsTypeIsValid(indexedTableControlColumns[i]))
                {
                    Messenger.Instance.Send(MessageNotificationEventArgs.Failure("Unable to load table.\nInvalid column items control types(must be equal). \n" +
                                                                                 "Column Name: \n" +
                                                                                 $"{table.Columns[i].Name}"));
                    return new DataTable("EMPTY");
                }
            }

            var dataTable = new DataTable();
            // In System.Data, BeginLoadData and EndLoadData suspend notifications, index
            // maintenance and constraints while the fill runs.
            dataTable.BeginLoadData();
            dataTable.FillColumnsAndRows(table.Columns, indexedTableControlColumns);
            dataTable.EndLoadData();

            return dataTable;
        }

        private static bool ColumnsRowCountIsValid(IList<TableControlColumn> columns)
        {
            if (columns.Count == 0 || columns[0].UiControls.Count <= 0)
                return false;

            // Item counts 3, 3, 3 give one distinct value and pass; counts 3, 2 give two and fail.
            if (columns.Select(x => x.UiControls.Count).ToArray().Distinct().Count() != 1)
                return false;

            return true;
        }

        private static bool ColumnNamesAreUnique(ICollection<TableControlColumn> columns)
        {
            // Duplicate names shrink the distinct count: names A, B, A give 2 against 3 columns,
            // so the result is false.
            return columns.Select(x => x.Name).ToArray().Distinct().Count() == columns.Count;
        }

        private static bool ColumnsTypeIsValid(IEnumerable<ControlBase> indexedControls)
        {
            // Null cells are ignored, and a column whose cells are all null has zero distinct
            // types, so it also fails.
            return indexedControls.Where(x => x != null).Select(x => x.GetType()).ToArray().Distinct().Count() == 1;
        }

        private static string GetColumnNamesToString(IEnumerable<TableControlColumn> columns)
        {
            var builder = new StringBuilder();
            foreach (var tableControlColumn in columns)
            {
                builder.AppendLine(tableControlColumn.Name);
            }
            return builder.ToString();
        }
    }
}
