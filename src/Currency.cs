/*
 * Declares eCurrency, which names the two currency kinds: DNA and LVL.
 */
using UnityEngine;

public class Currency : MonoBehaviour
{
    public  enum eCurrency
    {
        DNA,
        LVL
    }
}
