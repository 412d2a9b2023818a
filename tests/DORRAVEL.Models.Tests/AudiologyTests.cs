using System.Collections.Generic;
using DORRAVEL.Models.Audiology;
using Newtonsoft.Json;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class AudiologyTests
    {
        [Fact]
        public void Name_LastNameIsTheStoredLastOrOnlyName()
        {
            Assert.Equal("Tally", Name.FromTwoPartName(null, "Tally").LastName);
            Assert.NotEqual(Name.FromSingleName("Okonkwo"), Name.FromSingleName("Adebayo"));
        }

        [Fact]
        public void Name_EqualNamesHashAlike()
        {
            var original = Name.FromSingleName("Okonkwo");
            var readBack = JsonConvert.DeserializeObject<Name>(JsonConvert.SerializeObject(original));

            Assert.Contains(readBack, new HashSet<Name> { original });
        }
    }
}
