using UnityEngine;

public static class WELVEREX_ColorConverter
{
  // h in degrees (0..360), s, v and a in 0..1
  public static Color ColorFromHSV(float h, float s, float v, float a)
  {
    float c = v * s;
    float sector = h / 60.0f;
    float x = c * (1.0f - Mathf.Abs(sector % 2.0f - 1.0f));
    float m = v - c;

    float r = 0.0f;
    float g = 0.0f;
    float b = 0.0f;

    switch ((int)sector % 6)
    {
      case 0: r = c; g = x; break;
      case 1: r = x; g = c; break;
      case 2: g = c; b = x; break;
      case 3: g = x; b = c; break;
      case 4: r = x; b = c; break;
      case 5: r = c; b = x; break;
    }

    return new Color(r + m, g + m, b + m, a);
  }
}
