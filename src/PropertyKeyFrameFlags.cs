/*
 * Bit flags for keyframes that combine with |; Default, 0, means none set.
 */
using System;

[Flags]
public enum PropertyKeyFrameFlags
{
    Default				= 0x00,
    RescanOnStart		= 0x01,
    ValueStartFromProperty = 0x02
}
