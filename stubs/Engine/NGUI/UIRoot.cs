// Stand-in for NGUI's UIRoot (the UI hierarchy's root); only declared as a field type in the project.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
