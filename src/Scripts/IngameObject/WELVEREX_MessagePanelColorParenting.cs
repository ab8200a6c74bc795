using UnityEngine;

/// <summary>
/// 메시지 패널 컬러 부모
/// </summary>
public class WELVEREX_MessagePanelColorParenting : MonoBehaviour
{
  /// <summary>
  /// 메시지 패널 UI
  /// </summary>
  public WELVEREX_MessagePanelUI messagePanelUI;
  /// <summary>
  /// 배경 색상
  /// </summary>
  public Color baseColor;
  /// <summary>
  /// sprite renderer
  /// </summary>
  protected SpriteRenderer thisSpriteRenderer;
  /// <summary>
  /// 텍스트 메시지
  /// </summary>
  protected TextMesh thisTextMesh;
  /// <summary>
  /// 텍스트 메싱 형 태그
  /// </summary>
  protected MeshRenderer thisTextMeshRenderer;
  /// <summary>
  /// collider
  /// </summary>
  protected Collider thisCollider;
  /// <summary>
  /// 최대 알파값
  /// </summary>
  public float maxAlphaValue = 1.0f;

  void Start()
  {
    Init();
  }

  /// <summary>
  /// 초기화
  /// </summary>
  public void Init()
  {
    thisSpriteRenderer = GetComponent<SpriteRenderer>();
    thisTextMesh = GetComponent<TextMesh>();
    thisCollider = GetComponent<Collider>();

    if (thisTextMesh != null)
    {
      thisTextMeshRenderer = GetComponent<MeshRenderer>();
    }
  }

  /// <summary>
  /// 갱신
  /// </summary>
  public void _Update()
  {
    if (thisTextMesh != null)
    {
      thisTextMesh.color = new Color(
          baseColor.r, baseColor.g, baseColor.b,
          messagePanelUI.AlphaValue * maxAlphaValue
          );
      thisTextMeshRenderer.enabled = messagePanelUI.IsVisible;
    }

    if (thisSpriteRenderer != null)
    {
      thisSpriteRenderer.color = new Color(
          baseColor.r, baseColor.g, baseColor.b,
          messagePanelUI.AlphaValue * maxAlphaValue
          );
      thisSpriteRenderer.enabled = messagePanelUI.IsVisible;
    }

    if (thisCollider != null)
    {
      thisCollider.enabled = messagePanelUI.IsOpen();
    }
  }

  void Update()
  {
    _Update();
  }
}
