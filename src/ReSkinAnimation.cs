/*
 * After animation, every frame, replaces each child sprite with the sprite of the same name from
 * the Resources sheet named by spriteSheetName, so one animation can show different skins.
 */
using UnityEngine;

public class ReSkinAnimation : MonoBehaviour
{
    public string spriteSheetName;
 
    void LateUpdate()
    {
        // The sheet is loaded every frame; a sprite with no matching name in it is left unchanged.
        Sprite[] allSprites = Resources.LoadAll<Sprite>(spriteSheetName);
        
        foreach (SpriteRenderer child in GetComponentsInChildren<SpriteRenderer>())
        {
            string spriteName = child.sprite.name;
            Sprite newSprite = System.Array.Find(allSprites, item => item.name == spriteName);
            if (newSprite)
                child.sprite = newSprite;
        }
    }
}
