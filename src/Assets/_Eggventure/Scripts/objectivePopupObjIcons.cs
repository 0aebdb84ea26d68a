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
    if ((Object) this.GetComponent<Text>() != (Object) null && !string.IsNullOrEmpty(this.textNumber))
      this.GetComponent<Text>().text = this.upperText + this.textNumber + this.lowerText;
    if ((Object) this.GetComponent<SpriteRenderer>() == (Object) null || string.IsNullOrEmpty(this.spriteName))
      return;
    this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/Sprites/objects/" + this.spriteName);
  }
}
