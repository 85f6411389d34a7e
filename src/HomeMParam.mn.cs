// Not in the build yet: the NucleicAcid_2 / mRNA models (issues 20, 21) that read these names do not compile so far.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class HomeMParam
    {

        public string ToJson() => JsonConvert.SerializeObject(this);
    }
}
