using System.Data;
using DMN;
using DMN.Admin;

namespace SRV.Admin
{
    public class SRVSysCodeType
    {
        /// <summary>
        /// The code type of that name with its codes in Sort order, read from the default database
        /// "evvera"; an unknown name gives a type with no codes.
        /// </summary>
        public static DMNSysCodeType GetSysCodeTypeByName(string name)
        {
            DMNSysCodeType ct = new DMNSysCodeType();
            DataSet ds = SQLSrv.GeneralQuery("select Name, Tag from SysCode where Type = @p0 order by Sort", "evvera", name);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                DMNSysCode code = new DMNSysCode();
                code.Name = row["Name"].ToString();
                code.Tag = row["Tag"].ToString();
                ct.SysCodes.Add(code);
            }
            return ct;
        }
    }
}
