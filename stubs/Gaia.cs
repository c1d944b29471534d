// Stand-in for the Gaia terrain tool's types that the game's Gaia files name; none of their members is used.
namespace Gaia
{
    public class ResourceProtoDNA { }
}

namespace Gaia.FullSerializer
{
    public class fsData { }
}
