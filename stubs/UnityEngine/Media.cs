/*
 * A plain stand-in for the Unity engine, not the engine: renderers, text, UI, animation and sound
 * as holders with no output device; they keep what the scripts set and show it on the text screen.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Sprite : Object
  {
  }

  public class AudioClip : Object
  {
  }

  public class Renderer : Behaviour
  {
    public string sortingLayerName = "Default";
  }

  public class SpriteRenderer : Renderer
  {
    public Sprite sprite;
    public Color color = Color.white;

    internal override string Show()
    {
      var sheet = Host.resources.FirstOrDefault(r => r.Value.Contains(sprite)).Key;
      return enabled ? $"sprite {sprite?.name}{(sheet == null ? "" : " of " + sheet)} {color}" : null;
    }
  }

  public class TextMesh : Component
  {
    public string text;
    public Color color = Color.white;

    internal override string Show()
    {
      return $"text \"{text}\" {color}";
    }
  }

  public struct AnimatorStateInfo
  {
    // With no state machine, no state is ever current.
    public bool IsName(string name)
    {
      return false;
    }
  }

  public class Animator : Behaviour
  {
    Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void SetBool(string name, bool value)
    {
      parameters[name] = value;
    }

    public void SetInteger(string name, int value)
    {
      parameters[name] = value;
    }

    public void SetTrigger(string name)
    {
      parameters[name] = true;
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
    {
      return new AnimatorStateInfo();
    }

    internal override string Show()
    {
      return parameters.Count == 0 ? null : "animator " + string.Join(" ", parameters.Select(p => $"{p.Key}={p.Value}"));
    }
  }

  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    public float volume = 1;
    public bool loop;
    AudioClip lastOneShot;

    /// <summary>
    /// Does nothing, unlike Unity, which starts the clip; the screen shows the clip whether or not
    /// Play was called.
    /// </summary>
    public void Play()
    {
    }

    public void PlayOneShot(AudioClip clip)
    {
      lastOneShot = clip;
    }

    internal override string Show()
    {
      return $"audio{(clip == null ? "" : " " + clip.name)} {volume:0.##}" + (lastOneShot == null ? "" : " once " + lastOneShot.name);
    }
  }

  public class CanvasRenderer
  {
    float alpha = 1;

    public void SetAlpha(float alpha)
    {
      // The alpha is only stored; nothing reads it and the screen does not show it.
      this.alpha = alpha;
    }
  }
}

namespace UnityEngine.UI
{
  public class Graphic : Behaviour
  {
    public Color color = Color.white;

    public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
  }

  public class Image : Graphic
  {
    internal override string Show()
    {
      return enabled ? $"image {color}" : null;
    }
  }

  public class Text : Graphic
  {
    public string text = "";

    internal override string Show()
    {
      return enabled ? $"text \"{text}\"" : null;
    }
  }

  public class Button : Behaviour
  {
    internal override string Show()
    {
      return enabled ? "button" : null;
    }
  }
}
