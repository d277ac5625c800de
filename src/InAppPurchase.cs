/*
 * Empty component with no fields or methods; imports Unity's Purchasing namespace.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchase : MonoBehaviour {

}
