/*
 * Keeps one pending skip callback and runs it when Space is pressed. The callback's return value
 * becomes IsSkipMode. A callback is used once and then dropped, and SetSkipMethod replaces any
 * callback still pending. The static instance is set in Awake, so SetSkipMethod does nothing
 * before then and IsSkipMode dereferences a null instance.
 */
using UnityEngine;

public class SkipManager : MonoBehaviour
{
    void Awake()
    {
        instance = this;
    }

    public static bool IsSkipMode
    {
        get { return instance.isSkipMode; }
    }

    public struct SkipData
    {
        public System.Func<bool> skipMethod;
        public SkipType skipType;

        public SkipData(System.Func<bool> skipMethod)
        {
            this.skipMethod = skipMethod;
            skipType = SkipType.Default;
        }

        public SkipData(System.Func<bool> skipMethod, SkipType type)
        {
            this.skipMethod = skipMethod;
            skipType = type;
        }
    }

    public enum SkipType
    {
        Default,
        Notification,
    }

    public static void SetSkipMethod(SkipData data)
    {
        if (instance == null)
            return;
        instance.currentSkipData = data;
    }

    private SkipData? currentSkipData;
    private bool isSkipMode;
    private static SkipManager instance;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // With nothing registered, Space is ignored and IsSkipMode keeps its last value.
            if (!currentSkipData.HasValue)
                return;

            Debug.Log("Skip...");
            isSkipMode = currentSkipData.Value.skipMethod();

            // Cleared after running, so a second press does nothing until a new callback is set.
            currentSkipData = null;
        }
    }
}
