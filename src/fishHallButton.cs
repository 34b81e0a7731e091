/*
 * Carries the one-based table and seat numbers for one seat button.
 */
using UnityEngine;

public class fishHallButton : MonoBehaviour
{
    public int seatIndex;
    public int btnsIndex;
}
