// Stand-in for the Fabric Twitter kit: types that the scripts name, nothing more.
namespace Fabric.Twitter
{
    public class TwitterSession { }

    public class Card { }
}
