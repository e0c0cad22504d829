/*
 * A named pair of user and owner passwords.
 */
namespace Talnodex.Epsilon.Models
{
    public class Credential : BaseDataObject
    {
        public string Name { get; set; }

        public string UserPassword { get; set; }

        public string OwnerPassword { get; set; }

        /// <summary>
        /// Joins both with a spaced dash, e.g. a and b give a - b; a null part adds nothing.
        /// </summary>
        public string FullPassword => UserPassword + " - " + OwnerPassword;
    }
}
