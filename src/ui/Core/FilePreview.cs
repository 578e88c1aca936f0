/*
 * Fills one preview entry with a title, a time stamp and an image, and exposes its open button;
 * each setter does nothing if its field is unassigned.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI {
    public class FilePreview : MonoBehaviour {
        [SerializeField] private TMP_Text title;
        [SerializeField] private TMP_Text date;
        [SerializeField] private Button btn;
        [SerializeField] private Image image;

        private Sprite sprite;

        public void SetTitle(string s) {
            if (this.title == null) return;
            this.title.text = s;
        }

        public void SetDate(DateTime d) {
            if (this.date == null) return;
            
            // Formats the time as hours:minutes, then the literal " - Uhr ", then day.month.year,
            // all with fixed patterns.
            this.date.text = d.ToString("HH:mm") + " - Uhr " + d.ToString("dd.MM.yyyy");
        }

        public void SetImage(Texture2D tex) {
            if (this.image == null) return;
            var rect = new Rect(0, 0, tex.width, tex.height);
            this.image.sprite = this.sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
        }

        //the image set here was made for this preview alone
        private void OnDestroy() {
            if (this.sprite == null) return;
            // The texture passed to SetImage is destroyed too, so callers must not reuse it once
            // this preview is gone.
            Destroy(this.sprite.texture);
            Destroy(this.sprite);
        }
		
        public Button GetOpenButton() {
            return btn;
        }
    }
}
