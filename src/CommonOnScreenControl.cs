/*
 * Declares a component with no members; its cache region is empty.
 */
using UnityEngine;
using CnControls;

public class CommonOnScreenControl : MonoBehaviour
{
           
    #region КЕШ КОМПОНЕНТОВ

    #endregion
}
