using System.Collections;

namespace DMN.Admin
{
    /// <summary>
    /// A code type with its codes (DMNSysCode) in order.
    /// </summary>
    public class DMNSysCodeType
    {
        private IList _SysCodes = new ArrayList();

        public IList SysCodes
        {
            get { return _SysCodes; }
        }
    }
}
