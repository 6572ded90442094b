/*
 * Plots the curve by motion: each frame x becomes the elapsed time and y the curve's value then,
 * so the default curve gives (4, 4) at 4 seconds.
 */
using UnityEngine;

using System;

[Serializable]
public class ResponseCurveTest : MonoBehaviour {

    public AnimationCurve curve;

    public ResponseCurveTest()
    {
        curve = AnimationCurve.Linear(0f, 0f, 10f, 10f);
    }

    public virtual void Update()
    {
        var curTime = Time.time;
        var newPos = transform.position;
        newPos.x = curTime;
        transform.position = newPos;

        var val = curve.Evaluate(Time.time);

        newPos = transform.position;
        newPos.y = val;
        transform.position = newPos;

    }
}
