using UnityEngine;

namespace soltenor.Scene.Crazy
{
    /// <summary>
    /// Class that handles the block.
    /// </summary>
    public class Block : MonoBehaviour
    {
        public Material LowHealth;
        public Material MiddleHealth;
        public Material HighHealth;
        private int mLives;
        private Renderer mRenderer;

        // checks the health of the cube.
        private void DisplayHealth()
        {
            // Colour bands: 3 or more lives is high, 2 is middle, 1 or less is low.
            if (mLives >= 3)
            {
                mRenderer.material.color = HighHealth.color;
            }
            else if (mLives == 2)
            {
                mRenderer.material.color = MiddleHealth.color;
            }
            else
            {
                mRenderer.material.color = LowHealth.color;
            }
        }

        // collides with ball.
        private void OnCollisionEnter(Collision other)
        {
            // Any collision counts as a hit; the last life destroys the block instead of reaching
            // 0.
            if ((mLives <= 1))
            {
                //Cube is destroyed here.
                Debug.Log("Block destroyed.");
                Destroy(this.gameObject);
            }
            else
            {
                //One live is removed upon hit.
                mLives--;

                // update cubes color.
                DisplayHealth();
                Debug.Log("Block live remaining: " + mLives);
            }
        }

        // main entry of the class.
        private void Start()
        {
            // assign components.
            mRenderer = GetComponent<Renderer>();

            // initialise
            mLives = Random.Range(1, 4);
            DisplayHealth();
        }
    }
}
