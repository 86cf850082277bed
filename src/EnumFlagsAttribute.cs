/*
 * Empty Unity property attribute with no data; it only marks fields.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
  //Methods:
  public EnumFlagsAttribute()
  {
  }
}
