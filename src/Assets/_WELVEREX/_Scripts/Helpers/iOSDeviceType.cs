/*
 * Lists iOS device kinds; the default value is iPhone, not None.
 */
using UnityEngine;

public enum iOSDeviceType
{
    iPhone
    ,iPad
    ,iPod
    ,None
}
