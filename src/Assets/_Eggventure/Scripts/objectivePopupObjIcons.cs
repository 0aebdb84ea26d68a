/*
 * Every LateUpdate it rebuilds the attached Text from upperText, textNumber and lowerText, and
 * reloads the SpriteRenderer's sprite from Resources under Graphics/Sprites/objects by spriteName.
 */
using UnityEngine;
using UnityEngine.UI;

public class objectivePopupObjIcons : MonoBehaviour
{
  public string upperText;
  public string textNumber;
  public string lowerText;
  public string spriteName;
  public GameObject targetObject;

  private void LateUpdate()
  {
    if (this.GetComponent<Text>() != null && !string.IsNullOrEmpty(this.textNumber))
      this.GetComponent<Text>().text = this.upperText + this.textNumber + this.lowerText;
    if (this.GetComponent<SpriteRenderer>() == null || string.IsNullOrEmpty(this.spriteName))
      return;
    this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/Sprites/objects/" + this.spriteName);
  }
}
