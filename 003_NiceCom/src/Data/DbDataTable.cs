/*
 * Extends DataTable with two-dimensional indexers that read cells by row and column and replace
 * database nulls with default values. It also adds a manual copy into another table. The
 * position-based getter looks up the column name and reuses the name-based getter, so both share
 * the same null handling.
 */
using System;
using System.Data;

namespace Nice.Com.Data
{
    public class DbDataTable : DataTable
    {
        //인덱서선언
        public object this[int rowIndex, string columnName]
        {
            get
            {
                object obj = this.Rows[rowIndex][columnName];
                // A null cell in a numeric column reads as the integer 0, and any other null cell
                // reads as an empty string. So a null decimal cell yields a boxed int, not a
                // decimal.
                if (obj == null || obj == DBNull.Value)
                {
                    Type tp = this.Columns[columnName].DataType;
                    if (tp == typeof(short) || tp == typeof(Int32) || tp == typeof(Int64)
                        || tp == typeof(decimal) || tp == typeof(Single) || tp == typeof(double))
                        return 0;
                    else
                        return "";
                }
                else
                {
                    return this.Rows[rowIndex][columnName];
                }
            }
            set
            {
                this.Rows[rowIndex][columnName] = value;
            }
        }


        public object this[int rowIndex, int columnIndex]
        {
            get
            {
                return this[rowIndex, this.Columns[columnIndex].ColumnName];
            }
            set
            {
                this.Rows[rowIndex][columnIndex] = value;
            }
        }

        /// <summary>
        /// Clears the target first, so its earlier rows and columns are lost. Copied columns keep
        /// only their name, type and expression.
        /// </summary>
        public void CopyTo(DataTable dt)
        {
            dt.Rows.Clear();
            dt.Columns.Clear();
            dt.TableName = TableName;

            foreach (DataColumn col in this.Columns)
            {
                dt.Columns.Add(col.ColumnName, col.DataType, col.Expression);
            }

            foreach (DataRow row in this.Rows)
            {
                DataRow newRow = dt.NewRow();
                foreach (DataColumn col in this.Columns)
                {
                    newRow[col.ColumnName] = row[col.ColumnName];
                }

                dt.Rows.Add(newRow);
            }
        }
    }
}
