// Stand-ins for the 2D Toolkit UI (tk2d), which is not on this machine: a sprite, a button, a
// scrollbar and a scroll area, with only the members the scripts and the example host use.
using UnityEngine;

public class tk2dClippedSprite : MonoBehaviour
{
  public string spriteName;
  public void SetSprite(string name) { spriteName = name; }
}

/// <summary>A button: pressing and releasing it sends its messages, each carrying the item.</summary>
public class tk2dUIItem : MonoBehaviour
{
  public GameObject sendMessageTarget;
  public string SendMessageOnDownMethodName, SendMessageOnUpMethodName, SendMessageOnClickMethodName;

  /// <summary>Only an item on screen whose collider, if it has one, is enabled can be pressed.</summary>
  public bool Press(bool down, bool up)
  {
    if (!gameObject.activeInHierarchy || (gameObject.collider != null && !gameObject.collider.enabled)) return false;
    if (down) Send(SendMessageOnDownMethodName);
    if (up) { Send(SendMessageOnUpMethodName); Send(SendMessageOnClickMethodName); }
    return true;
  }

  void Send(string method) { if (method != null) sendMessageTarget.SendMessage(method, this); }
}

public class tk2dUIScrollbar : MonoBehaviour
{
  public float Value;
  public GameObject SendMessageTarget;
  public string SendMessageOnScrollMethodName;

  /// <summary>The player drags it to value.</summary>
  public void Drag(float value)
  {
    Value = Mathf.Clamp(value, 0, 1);
    SendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this);
  }
}

public class tk2dUIScrollableArea : tk2dUIScrollbar
{
  public void SetScrollPercentWithoutEvent(float value) { Value = value; }
}
