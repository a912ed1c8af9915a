/*
 * Serializable data classes that describe position, rotation and alpha tweens. Each constructor
 * sets the inherited tweenType so code holding a BaseTweenObject can tell which kind it has.
 * tweenValue is a public field that Unity serializes. startValue wraps a private field, so Unity
 * does not serialize it and it starts at its default value until something sets it.
 */
using UnityEngine;

//Vector3
[System.Serializable]
public class TweenPositionObject : BaseTweenObject
{
    public Vector3 tweenValue;
    
    private Vector3 _startValue;

    public TweenPositionObject()
    {
        tweenType = TweenType.TweenPosition;
    }

    public Vector3 startValue
    {
        set
        {
            _startValue = value;
        }
        get
        {
            return _startValue;
        }
    }
}

[System.Serializable]
public class TweenRotationObject : BaseTweenObject
{
    public Vector3 tweenValue;

    private Vector3 _startValue;

    public TweenRotationObject()
    {
        tweenType = TweenType.TweenRotation;
    }

    public Vector3 startValue
    {
        set
        {
            _startValue = value;
        }
        get
        {
            return _startValue;
        }
    }
}

//Alpha float
[System.Serializable]
public class TweenAlphaObject : BaseTweenObject
{
    public float tweenValue;

    private float _startValue;

    public TweenAlphaObject()
    {
        tweenType = TweenType.TweenAlpha;
    }

    public float startValue
    {
        set
        {
            _startValue = value;
        }
        get
        {
            return _startValue;
        }
    }

}
