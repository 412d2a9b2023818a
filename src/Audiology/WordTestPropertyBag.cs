/*
 * Holds a postal code and returns placeholder text when the stored value is null, empty or
 * whitespace.
 */
namespace DORRAVEL.Models.Audiology
{
    public class WordTestPropertyBag
    {
        private string postalCode;
        
        public string PostalCode
        {
            get => string.IsNullOrWhiteSpace(postalCode) ? "[not supplied]" : postalCode;

            set => postalCode = value;
        }
    }
}
