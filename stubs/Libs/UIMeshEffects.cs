// Stand-ins for two UI mesh effects of a bundled UI kit (global namespace): an outline and a
// colour gradient drawn over a Text or Image. Nothing is drawn here; the game only switches
// them off.
using UnityEngine;

public class UIOutline2 : MonoBehaviour
{
}

public class UIGradient : MonoBehaviour
{
}
