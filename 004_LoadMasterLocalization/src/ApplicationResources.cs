/*
 * Exposes one strings object and one error-resources object through instance properties; every
 * ApplicationResources instance returns the same two shared objects.
 */
namespace LoadMaster.Localization
{
    public class ApplicationResources
    {
        /// <summary>
        /// Static initializers run before either property is first read, and nothing in this class
        /// reassigns the fields, so neither property returns null.
        /// </summary>
        static ApplicationStrings applicationStrings = new ApplicationStrings();
        static ErrorResources errorResources = new ErrorResources();

        public ApplicationStrings Strings
        {
            get { return applicationStrings; }
        }

        public ErrorResources Errors
        {
            get { return errorResources; }
        }
    }
}
