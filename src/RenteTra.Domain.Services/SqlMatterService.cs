/*
 * Reads matters from SQL Server and returns them as JSON in a MatterContainer, using the
 * MatterServiceConnection connection string and SQL text taken from app settings. GetMatterList
 * turns every row into a MatterItem and serializes the list, while GetMapping runs a parameterised
 * query for one matter and returns its data column as it is. Each call opens and disposes its own
 * connection, so calls share no state.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using RenteTra.Domain.Interfaces;
using Newtonsoft.Json;

namespace RenteTra.Domain.Services
{
    public class SqlMatterService : IMatterService
    {
        public MatterContainer GetMatterList()
        {
            var connection = ConfigurationManager.ConnectionStrings["MatterServiceConnection"].ConnectionString;

            using (var conn = new SqlConnection(connection))
            {
                using (var comm = new SqlCommand())
                {
                    // The query text comes from configuration, so the columns it returns decide
                    // which branches below run.
                    comm.CommandText = ConfigurationManager.AppSettings.Get("GetMatterListSqlStatement");
                    comm.CommandType = CommandType.Text;
                    comm.Connection = conn;
                    conn.Open();

                    var reader = comm.ExecuteReader();
                    var matterList = new List<MatterItem>();                    
                    while (reader.Read())
                    {
                        var item = new MatterItem();

                        // Value prefers a data column over a value column; with neither, Value
                        // keeps whatever MatterItem sets by default.
                        if(reader.HasColumn("data"))
                        {
                            item.Value = reader.GetSafeString("data");
                        }
                        else if(reader.HasColumn("value"))
                        {
                            item.Value = reader.GetSafeString("value");
                        }

                        if(reader.HasColumn("description"))
                        {
                            item.Description = reader.GetSafeString("description");
                        }
                        else
                        {
                            // Without a description column the description repeats the value, e.g.
                            // a row with only value "M-1" gives Description "M-1".
                            item.Description = item.Value;
                        }

                        matterList.Add(item);
                    }
                    conn.Close();    

                    // Status is RequestOK whenever the query runs; database or configuration
                    // errors surface as exceptions, not as an error status.
                    return new MatterContainer
                    {
                        Response = JsonConvert.SerializeObject(new { MatterList = matterList.ToArray() }),
                        Status = MatterStatusEnum.RequestOK
                    };
                }
            }
        }

        public MatterContainer GetMapping(string matter)
        {
            // TESTERROR returns an OtherError container before any configuration or database
            // access.
            if (matter == "TESTERROR")
            {
                return new MatterContainer { Response = "{\"Error\" : \"Could not process request\"}", Status = MatterStatusEnum.OtherError } ;
            }

            var connection = ConfigurationManager.ConnectionStrings["MatterServiceConnection"].ConnectionString;

            using (var conn = new SqlConnection(connection))
            {
                using (var comm = new SqlCommand()) {
                    comm.CommandText = ConfigurationManager.AppSettings.Get("GetMatterJsonSqlStatement");
                    comm.CommandType = CommandType.Text;
                    comm.Connection = conn;
                    // The matter is bound as @MatterId, which the configured statement must
                    // reference.
                    comm.Parameters.Add(new SqlParameter("@MatterId", matter));
                    conn.Open();
                    var reader = comm.ExecuteReader();
                    var response = "";
                    
                    // Only the first row's data column is used; with no rows Response stays empty,
                    // yet Status is still RequestOK.
                    if (reader.Read()) {
                        response = reader["data"].ToString();
                    }
                    conn.Close();

                    return new MatterContainer
                    {
                        Response = response,
                        Status = MatterStatusEnum.RequestOK
                    };
                }
            }
        }
    }
}
