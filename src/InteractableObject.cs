/*
 * Shows or hides an object that requires a PolygonCollider2D by setting its active state.
 */
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
public class InteractableObject : MonoBehaviour
{
  //Methods:
  void Awake()
  {
  }

  public void Enable(bool Value)
  {
    gameObject.SetActive(Value);
  }
}
