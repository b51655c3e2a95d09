/*
 * Cycles the MeshFilter through MeshAnimation, moving to the next mesh each time _changeSpeed
 * seconds have built up. It does nothing while there are fewer than two meshes.
 */
using UnityEngine;

public class MeshFilterAnimation: MonoBehaviour
{
    public float _changeSpeed = 0.18f;
    private MeshFilter _MeshFilter;

    public Mesh[] MeshAnimation;
    private float _timeToChange;
    private int _animationStep;

    private void Start()
    { 
        _MeshFilter = gameObject.GetComponent<MeshFilter>();
        // Starting at the threshold makes the first Update switch at once, to index 1, because the
        // step is increased before use.
        _timeToChange = _changeSpeed;
    }

    private void Update()
    {
        if (MeshAnimation.Length < 2) return;

        if (_timeToChange >= _changeSpeed)
        {
            _timeToChange = 0;
            _animationStep++;

            if (_animationStep >= MeshAnimation.Length)
            {
                _animationStep = 0;
            }

            _MeshFilter.mesh = MeshAnimation[_animationStep];
        }

        _timeToChange += Time.deltaTime;
    }
}
