/*
 * Shifts a layer sideways in proportion to camera travel to make a parallax effect. Init must run
 * before UpdatePosition, because it caches the transform and the starting x values.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour
{
    [SerializeField]
    private float _parallaxSpeed = 1f;
    public float ParallaxSpeed { get { return _parallaxSpeed; } }

    public float InitialPosition { get; private set; }

    private float _initialCameraPosition;

    private Transform _trans;

    public void Init(float initialCameraPosition)
    {
        _initialCameraPosition = initialCameraPosition;
        _trans = transform;
        InitialPosition = _trans.position.x;
    }

    public void UpdatePosition(float currentCameraPosition)
    {
        Vector3 newPosition = _trans.position;
        // At speed 1 the layer stays still in the world; at speed 0.5 with the camera moved 10, x
        // = initial - 10 * (-0.5) = initial + 5.
        newPosition.x = InitialPosition - (currentCameraPosition - _initialCameraPosition) * (ParallaxSpeed - 1f);
        _trans.position = newPosition;
    }
}
