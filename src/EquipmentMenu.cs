/*
 * An empty MonoBehaviour component that holds no state and does nothing.
 */
using UnityEngine;

public class EquipmentMenu : MonoBehaviour
{
}
