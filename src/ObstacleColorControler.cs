/*
 * Tracks a current and a previous color; every change copies the current color into the previous
 * one before setting the new one. A change can come from the property setter, from an index into
 * colors, or from a random pick.
 */
using UnityEngine;

public class ObstacleColorControler : MonoBehaviour
{
    public Color[] colors;

    [SerializeField]
    private Color curColor;
    [SerializeField]
    private Color PrevColor;

    void Start()
    {
        // Start overwrites whatever values were set in the Inspector.
        PrevColor = Color.black;
        curColor = Color.white;
    }

    public Color CurrentColor
    {
        get
        {
            return this.curColor;
        }
        set
        {
            this.PrevColor = this.curColor;
            this.curColor = value;
        }
    }

    public void ChangeColor(int index)
    {
        if (index >= colors.Length || index < 0)
        {
            Debug.Log("Index out of bound in fn(ChangeColor)");
            return;
        }

        PrevColor = curColor;
        curColor = colors[index];
    }

    public void ChangeColorRandom()
    {
        // The int overload of Random.Range excludes its upper bound, so any pick is in range. With
        // an empty array it yields 0, which ChangeColor rejects.
        ChangeColor(Random.Range(0, colors.Length));
    }

    public void ChangeColorNew()
    {
        PrevColor = curColor;

        bool isDiff = false;

        // Draws again until the pick differs from the color held before the call.
        while (!isDiff)
        {
            curColor = colors[Random.Range(0, colors.Length)];
            if (PrevColor != curColor)
            {
                isDiff = true;
            }
        }
    }
}
