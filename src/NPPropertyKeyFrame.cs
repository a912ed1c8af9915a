using System;
using UnityEngine;
using System.Reflection;

/// <summary>
/// Eases a float reached through a dotted member path on any object, such as "a.b.c", using real
/// time.
/// </summary>
public class NPPropertyKeyFrame : IAnimateKeyFrame {

    protected int keyframeId;

    protected object source; //source object containing property
    protected float duration; //duration of animation
    protected float elapsed; //holds elapsed time
    
    protected float valueStart; //beginning value
    protected float valueEnd; //end value
    protected float deltaEnd; //change in end and beginning
    protected float startTime; //time keyframe was started

    protected string property; //name of the property
    protected MemberInfo[] members;
    protected object[] values;

    protected EaseFloat easeDelegate; //delegate to function performing easing

    //flags
    protected PropertyKeyFrameFlags flags;

    /// <summary>
    /// Constructor
    /// 
    /// _src source object
    /// _prop name of property
    /// _start beginning value
    /// _end end value
    /// _dur duration
    /// _easeFunc ease function
    /// </summary>
    public NPPropertyKeyFrame (object src, string prop, float start, float end, float dur, PropertyKeyFrameFlags flags, Ease easeFunc)
        : this(-1, src, prop, start, end, dur, flags, easeFunc) {
    }

    /// <summary>
    /// Constructor
    /// 
    /// _src source object
    /// _prop name of property
    /// _start beginning value
    /// _end end value
    /// _dur duration
    /// _easeFunc ease function
    /// </summary>
    public NPPropertyKeyFrame(int id, object src, string prop, float start, float end, float dur, PropertyKeyFrameFlags flags, Ease easeFunc)
    {
        this.values = null;

        this.keyframeId = id;
        this.source = src;
        this.duration = dur;
        this.property = prop;
        this.valueStart = start;
        this.valueEnd = end;
        this.flags = flags;
        this.easeDelegate = Animate.FloatDelegates[(int)easeFunc];

        // Without RescanOnStart the member path is resolved now, against the source as it is at
        // construction.
        if (!RescanOnStart) {
            RescanProps ();
        }
    }

    public bool RescanOnStart {
        get {
            return (flags & PropertyKeyFrameFlags.RescanOnStart) == PropertyKeyFrameFlags.RescanOnStart;
        }
    }

    public bool ValueStartFromProperty {
        get {
            return (flags & PropertyKeyFrameFlags.ValueStartFromProperty) == PropertyKeyFrameFlags.ValueStartFromProperty;
        }
    }

    /// <summary>
    /// Seperate the properties using [.] in a chain
    /// This method finds the Members (Fields or Properties) to modify
    /// and sets the values to the original values
    /// </summary>
    private void RescanProps() {
        // Split the string
        string[] props = property.Split ('.');
        object currentchain = source;

        members = new MemberInfo[props.Length];
        values = new object[props.Length];

        for (int i = 0; i < props.Length; i++) {

            // Takes the first member with that name; an unknown name makes GetMember return an
            // empty array and this throws.
            members [i] = currentchain.GetType().GetMember (props [i])[0];

            // most often properties are objects, but for when it is a field or
            // property int/float/primitve... this is set after the loop
            if (members [i] is FieldInfo) {
                values [i] = (members [i] as FieldInfo).GetValue (currentchain);
            } else if (members [i] is PropertyInfo) {
                values [i] = (members [i] as PropertyInfo).GetValue (currentchain, null);
            }

            // Set the current chain link
            currentchain = values [i];
        }
    }

    /// <summary>
    /// Walks the chain again so the cached intermediate values are current before SetValue writes
    /// them back.
    /// </summary>
    private float GetValue() {
        object currentchain = source;
        for (int i = 0; i < members.Length; i++) {
            if (members [i] is FieldInfo) {
                values [i] = (members [i] as FieldInfo).GetValue (currentchain);
            } else if (members [i] is PropertyInfo) {
                values [i] = (members [i] as PropertyInfo).GetValue (currentchain, null);
            }
            currentchain = values [i];
        }

        // Now make sure to return it as a float
        return (float)values [members.Length - 1];
    }

    /// <summary>
    /// Since these are FieldInfo, PropertyInfo, set the value recursive
    /// to the source object. 
    /// </summary>
    private void SetValue(float val) {
        // Writes are made from the leaf up to the source, so a struct in the chain, such as a
        // Vector3, is stored back into its owner as a copy. Example: for "position.x", x is set on
        // the boxed Vector3, then position is assigned to the source.
        values [members.Length - 1] = val;
        for (int i = members.Length - 1; i >= 0; i--) {
            object obj = i > 0 ? values [i - 1] : source;
            if (members [i] is FieldInfo) {
                (members [i] as FieldInfo).SetValue (obj, values [i]);
            } else if (members [i] is PropertyInfo) {
                (members [i] as PropertyInfo).SetValue (obj, values [i], null);
            }
        }
    }

    public void Start()
    {
        // Reference this only incase there is a chance the source changed after the keyframe was created
        if(values == null) {
            RescanProps();
        }

        elapsed = 0;

        // this is not always safe, so you can optionally set the value to the source.
        if(ValueStartFromProperty) {
            valueStart = GetValue ();
        }
        deltaEnd = valueEnd - valueStart;
        
        // The timestamp is taken last, so the reflection work above is not counted in the
        // animation time.
        startTime = Time.realtimeSinceStartup;
    }

    public void Stop()
    {
    }


    public bool Update()
    {
        //increment elapsed time
        elapsed = Time.realtimeSinceStartup - startTime;

        // update
        GetValue();

        //if duration we are done
        if (elapsed > duration) {
            SetValue (valueEnd);
            return false;
        } else {

            //otherwise, lets increment by easeFloat
            float val = easeDelegate (elapsed, valueStart, deltaEnd, duration);

            SetValue (val);
            return true;
        }
    }

    public int GetId() {
        return keyframeId;
    }
}
