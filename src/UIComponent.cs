/*
 * Holds per-theme sprite, colour and font tables for one UI element and applies the entry for a
 * theme id to whichever of its Image, SpriteRenderer and Text are assigned. SetUp must run first,
 * because it fills empty slots with the element's current look, which makes an unset theme keep
 * the default appearance. Change then reads every table at the same index.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class UIComponent : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private SpriteRenderer sr;
    [SerializeField]
    private Text text;
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private Color[] colors;
    /// <summary>
    /// Shares its indices with sprites, so it must be at least as long as sprites or SetUp throws.
    /// </summary>
    [SerializeField]
    private Color[] colorsForSprite = new Color[10];
    [SerializeField]
    private Font[] fonts;
    public void SetUp(){
        if(image != null){
            for(int i = 0; i < sprites.Length; ++i){
                if(sprites[i] == null)
                    sprites[i] = image.sprite;
                // A fully transparent colour counts as an unset slot, so an entry with alpha 0 is
                // always replaced.
                if(colorsForSprite[i].a == 0)
                    colorsForSprite[i] = image.color;
            }
        }
        if(sr != null){
            for(int i = 0; i < sprites.Length; ++i){
                if(sprites[i] == null)
                    sprites[i] = sr.sprite;
                if(colorsForSprite[i].a == 0)
                    colorsForSprite[i] = sr.color;
            }
        }
        if(text != null){
            for(int i = 0; i < colors.Length; ++i){
                if(colors[i].a == 0){
                    try{
                        colors[i] = text.color;
                    }catch{break;}
                }
            }
            for(int i = 0; i < fonts.Length; ++i){
                if(fonts[i] == null){
                    try{
                        fonts[i] = text.font;
                    }catch{break;}
                }
            }
        }
    }
    public void Change(int id){
        if(image != null){
            // An id outside sprites or colorsForSprite throws here and the exception is swallowed.
            // For example, id 3 with two sprites leaves the image unchanged.
            try{
                image.sprite = sprites[id];
                
                // An alpha-0 slot is made fully opaque before it is applied, and its RGB values
                // are kept.
                if(colorsForSprite[id].a == 0)
                    colorsForSprite[id].a = 1;

                image.color = colorsForSprite[id];
            }catch{}
        }
        if(sr != null){
            try{
                sr.sprite = sprites[id];

                if(colorsForSprite[id].a == 0)
                    colorsForSprite[id].a = 1;
                    
                sr.color = colorsForSprite[id];
            }catch{}
        }
        if(text != null){
            try{
                // The colour is set before the font, so if fonts is shorter than colors, an id
                // past its end changes the colour but leaves the font.
                text.color = colors[id];
                text.font = fonts[id];
            }catch{}
        }
    }
}
