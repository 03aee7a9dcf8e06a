using UnityEngine;

public class StarMovement : MonoBehaviour
{
    public float speed;

    private Material[] materials;

    private Renderer rend;

    private Vector2 offset;

    // Use this for initialization
    void Start()
    {

        rend = GetComponent<Renderer>();

        rend.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        // Scrolls the texture horizontally, and modulo 1 wraps the offset: 0.98 plus 0.05 becomes
        // 0.03.
        offset.x = (offset.x + speed * Time.deltaTime) % 1;
        rend.material.mainTextureOffset = offset;

    }
}
