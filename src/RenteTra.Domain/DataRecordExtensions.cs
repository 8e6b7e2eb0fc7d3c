using System;
using System.Data;

namespace RenteTra.Domain
{
    public static class DataRecordExtensions
    {
        /// <summary>
        /// Column names are compared without regard to case, as SQL Server compares them.
        /// </summary>
        public static bool HasColumn(this IDataRecord record, string columnName)
        {
            for (int i = 0; i < record.FieldCount; i++)
            {
                if (string.Equals(record.GetName(i), columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A database NULL is read as an empty string.
        /// </summary>
        public static string GetSafeString(this IDataRecord record, string columnName)
        {
            object value = record[columnName];
            return value == DBNull.Value ? string.Empty : value.ToString();
        }
    }
}
