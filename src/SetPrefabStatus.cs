/*
 * Sizes level pieces from two serialized tile counts and tags them at runtime, choosing what to do
 * from the object's name prefix. OnValidate runs when inspector values change. It clamps the
 * counts to at least 1 and rewrites sprite sizes and collider shapes for LandEarth, LandRenga and
 * TrapPin objects. Awake tags objects whose names begin with Land or Trap.
 */
using UnityEngine;

public class SetPrefabStatus : MonoBehaviour
{
    [SerializeField]
    private int ScaleX;

    [SerializeField]
    private int ScaleY;

    void OnValidate()
    {
        string name = this.gameObject.name;
        if(name.StartsWith("LandEarth"))
        {
            ScaleX = Mathf.Max(1, ScaleX);
            ScaleY = Mathf.Max(1, ScaleY);
            // With ScaleX 3 and ScaleY 5, x = 1.1 and y = 2.2. The grass is 1.1 by 1, the soil
            // gets the remaining height of 1.2, and the collider is 1.1 by 2.2, shifted down by
            // 0.6.
            var x = 1 + (0.05f * (ScaleX - 1));
            var y = 2 + (0.05f * (ScaleY - 1));
            // Both children must exist, because Find returns null for a missing child and reading
            // gameObject from it then throws.
            var grass = transform.Find("LandGrass").gameObject;
            var soil = transform.Find("LandSoil").gameObject;
            grass.GetComponent<SpriteRenderer>().size = new Vector2(x, 1);
            soil.GetComponent<SpriteRenderer>().size = new Vector2(x, y - 1);

            gameObject.GetComponent<BoxCollider2D>().size = new Vector2(x, y);
            gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f * (y - 1));
        }
        if(name.StartsWith("LandRenga"))
        {
            ScaleX = Mathf.Max(1, ScaleX);
            ScaleY = Mathf.Max(1, ScaleY);
            gameObject.GetComponent<SpriteRenderer>().size = new Vector2(ScaleX, ScaleY);
            gameObject.GetComponent<BoxCollider2D>().size = new Vector2(ScaleX, ScaleY);
            gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f * ScaleY);
        }
        if(name.StartsWith("TrapPin"))
        {
            ScaleX = Mathf.Max(1, ScaleX);
            // Pins ignore ScaleY and force it to 1.
            ScaleY = 1;
            var x = 1 + 0.5f * (ScaleX -1);
            gameObject.GetComponent<SpriteRenderer>().size = new Vector2(x, 1);
            var col = gameObject.GetComponent<PolygonCollider2D>();
            // This is a trapezoid that is narrower at the top. For ScaleX 3 the top runs from
            // -0.75 to 0.75 at y 0.5 and the bottom from -1 to 1 at y -0.5, which matches the
            // sprite width of 2.
            col.points = new Vector2[]
            {
                new Vector2(-0.25f - 0.25f * (ScaleX -1), 0.5f),
                new Vector2(0.25f + 0.25f * (ScaleX - 1), 0.5f),
                new Vector2(0.5f + 0.25f * (ScaleX - 1), -0.5f),
                new Vector2(- 0.5f - 0.25f * (ScaleX - 1), -0.5f)
            };
        }
    }

    void Awake()
    {
        if(this.gameObject.name.StartsWith("Land"))
        {
            this.gameObject.tag = "Land";
        }
        else if(this.gameObject.name.StartsWith("Trap"))
        {
            this.gameObject.tag = "Trap";
        }
    }
}
