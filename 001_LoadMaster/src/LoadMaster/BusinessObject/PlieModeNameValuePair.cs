using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// 堆叠方式 Mode and Name pair
    /// </summary>
    public class PlieModeNameValuePair
    {
        /// <summary>
        /// A plain pair with no change notification; a bound control will not see a change to Name
        /// or Mode after binding.
        /// </summary>
        private string name;
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private PileMode mode;
        /// <summary>
        /// Mode
        /// </summary>
        public PileMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="mode">value</param>
        public PlieModeNameValuePair(string name, PileMode mode)
        {
            Name = name;
            Mode = mode;
        }
    }
}
