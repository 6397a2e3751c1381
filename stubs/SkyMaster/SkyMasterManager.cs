// Stand-in for Sky Master (Artngame.SKYMASTER, sky and weather): the manager component the world manager refers to.
using UnityEngine;

namespace Artngame.SKYMASTER
{
    public class SkyMasterManager : MonoBehaviour { }
}
