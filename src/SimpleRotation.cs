/*
 * Sets rotation from absolute time rather than accumulating, so yaw grows steadily while pitch
 * oscillates; at t=1, yaw is 10° and pitch is about 8.4°.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    [SerializeField]
    private float _spinSpeed = 10.0f;
    [SerializeField]
    private float _pitchSpeed = 1.0f;
    [SerializeField]
    private float _pitchAmount = 10.0f;

    private void Update ()
    {
        float pitch = Mathf.Sin(Time.time * _pitchSpeed) * _pitchAmount;
        transform.localRotation = Quaternion.Euler(pitch, _spinSpeed * Time.time, 0f);
    }
}
