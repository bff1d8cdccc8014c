/*
 * A pickup that reacts when something on the "Car" layer enters its trigger. It plays the
 * "coin_anim" animation, credits the GameManager with coins or gas, and then hides itself once the
 * animation finishes. ResetItem shows it again and plays "set_item", during which the sprite
 * slowly fades in.
 */
using UnityEngine;

public class Item : MonoBehaviour
{

    public GameManager gm;

    public enum TYPE
    {
        COIN,
        GAS
    }

    public int value;
    public TYPE typeOfItem;
    private tk2dSprite itemSprite;
    private Color itemColor;
    /// <summary>
    /// World units added to the height each frame during the collect animation, shared by all
    /// items, so the rise speed depends on frame rate.
    /// </summary>
    private static float speed = 0.7f;

    bool anim = false;

    Color valueShowed;
    void Start()
    {
        itemSprite = gameObject.GetComponent<tk2dSprite>();
        if (typeOfItem == TYPE.COIN)
        {
            valueShowed = transform.Find("lbl").GetComponent<MeshRenderer>().material.color;
        }
    }

    void Update()
    {
        if (anim)
        {
            itemColor = itemSprite.color;
            // Alpha changes by a very small step per frame while animating.
            itemColor.a -= 0.0001f;
            itemSprite.color = itemColor;
            itemSprite.transform.position = new Vector3(itemSprite.transform.position.x, itemSprite.transform.position.y + speed, itemSprite.transform.position.z);

            // Deactivating here ends the pickup; an inactive object is what ObjectPoolMy hands out
            // again.
            if (!gameObject.animation.IsPlaying("coin_anim"))
            {
                anim = false;
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (gameObject.animation.IsPlaying("set_item"))
            {
                itemColor = itemSprite.color;
                itemColor.a += 0.0001f;
                itemSprite.color = itemColor;
            }
        }
        
    }

    public void ResetItem()
    {
        gameObject.SetActive(true);
        gameObject.animation.Play("set_item");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The anim flag keeps a second contact during the collect animation from crediting the
        // item twice.
        if (!anim && other.gameObject.layer == LayerMask.NameToLayer("Car"))
        {
            gameObject.animation.Play("coin_anim");
            anim = true;
            if (!GameManager.isGameOver)
            {
                AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_bonus);
            }
            // Any type other than COIN is treated as gas.
            if (typeOfItem == TYPE.COIN)
            {
                gm.UpdateCoinsValue(value);
            }
            else
            {
                gm.UpdateGas();
            }
        }
    }
}
