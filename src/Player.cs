/*
 * Moves a paddle up and down by the input axis named after its GameObject, keeping x fixed; Reset
 * snaps it to SpawnPoint.
 */
using UnityEngine;

namespace soltenor
{
    /// <summary>
    /// Class that handles the player controls.
    /// </summary>
    public class Player : MonoBehaviour
    {
        public GameObject SpawnPoint;
        public float Speed = 0.4f;
        private Vector3 mPosition;

        public void Reset()
        {
            transform.position = mPosition = SpawnPoint.transform.position;
        }

        protected void Awake()
        {
            mPosition = transform.position;
        }

        protected void Start()
        {
            Reset();
        }

        // call once per frame.
        protected void Update()
        {
            // handles the controls.
            float y = transform.position.y + Input.GetAxis(name) * Speed;
            // Example: at y 3.0 with axis 1, 3.0 + 0.4 = 3.4 clamps to 3.2; x comes from
            // mPosition, so the paddle keeps its spawn x.
            mPosition = new Vector3(mPosition.x, Mathf.Clamp(y, -3.2f, 3.2f), 0);
            transform.position = mPosition;
        }
    }
}
