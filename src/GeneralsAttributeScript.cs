/*
 * Holds the id of the general shown and whether the player owns it.
 */
using UnityEngine;

//武将属性界面
public class GeneralsAttributeScript : MonoBehaviour
{
    public int Id { get; set; }
    public bool HasOwnership { get; set; }
}
