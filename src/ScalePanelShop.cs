/*
 * Animates a shop panel by changing its scale by 0.08 each frame: ScaleBig grows it from 0.1 until
 * it passes 0.9, and ScaleSmall shrinks it until it drops below 0.1 and then deactivates the
 * object.
 */
using UnityEngine;

public class ScalePanelShop : MonoBehaviour
{
    bool isScale;
    public StateScale state;
    public enum StateScale
    {
        None,
        Sbig,
        Ssmall,
    }
    float x;

    public void ScaleBig()
    {
        state = StateScale.Sbig;
        // Growth starts from 0.1 each time, also when the panel is opened again while still open.
        x = 0.1f;
        transform.localScale = new Vector2(0.1f, 0.1f);       
    }

    public void ScaleSmall()
    {
        state = StateScale.Ssmall;
    }

    void Update()
    {
        if (state == StateScale.Sbig)
        {
            x = x + 0.08f;
            transform.localScale = new Vector2(x, x);
            // Starting from 0.1, growth stops after 11 frames at about 0.98.
            if(x > 0.9f)
            {
                state = StateScale.None;
            }
        }
        if(state == StateScale.Ssmall)
        {
            x = x - 0.08f;
            transform.localScale = new Vector2(x, x);
            if (x < 0.1f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
