// Stand-in for Sky Master (Nordarex.SKYMASTER, sky and weather): the manager component the world manager refers to.
using UnityEngine;

namespace Nordarex.SKYMASTER
{
    public class SkyMasterManager : MonoBehaviour { }
}
