using UnityEngine;

namespace ObraNor
{
    /// <summary>
    /// One slice of the wheel: its background, prize picture and prize amount.
    /// </summary>
    public class WheelSlice : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer bg;
        [SerializeField]
        private SpriteRenderer icon;
        [SerializeField]
        private TextMesh quantityText;

        public void SetBgSprite(Sprite sprite)
        {
            bg.sprite = sprite;
        }

        public void SetValues(int quantity, Sprite sprite)
        {
            quantityText.text = Configs.GetValueFormated(quantity);
            icon.sprite = sprite;
        }
    }
}
