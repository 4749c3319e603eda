namespace DMN
{
    /// <summary>
    /// One code of a code type: Name is shown, Tag is posted.
    /// </summary>
    public class DMNSysCode
    {
        private string _Name = "";
        private string _Tag = "";

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
    }
}
