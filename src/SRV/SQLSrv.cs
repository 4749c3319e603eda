using System.Configuration;
using System.Data;
using System.Data.Common;

namespace SRV
{
    /// <summary>
    /// Runs SQL on a database named by an entry of the site's connectionStrings.
    /// </summary>
    public class SQLSrv
    {
        /// <summary>
        /// Returns the rows of sql from database db; each value in args is bound as @p0, @p1, ...
        /// </summary>
        public static DataSet GeneralQuery(string sql, string db, params object[] args)
        {
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings[db];
            DbProviderFactory factory = DbProviderFactories.GetFactory(cs.ProviderName);
            using (DbConnection conn = factory.CreateConnection())
            {
                conn.ConnectionString = cs.ConnectionString;
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = "@p" + i;
                    p.Value = args[i];
                    cmd.Parameters.Add(p);
                }
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = cmd;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }
    }
}
