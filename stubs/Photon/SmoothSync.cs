// Stand-in for Smooth Sync (network transform smoothing for PUN 2). It moves remote copies toward their owners'
// sent states; this client is alone on the network, so there is nothing to smooth.
using UnityEngine;

namespace Smooth
{
    public class SmoothSyncPUN2 : MonoBehaviour { }
}
