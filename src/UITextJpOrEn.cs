using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows the japanese or english string on this GameObject's Text according to SaveData.english,
/// and applies a shared font-size offset. Start records the default size and calls up. Update
/// rechecks the language every 200 frames. Every frame it sets the size to the default plus the
/// offset while addFontSize is active, or back to the default after resetFontSize.
/// </summary>
public class UITextJpOrEn : MonoBehaviour {

  [Multiline]
	public string japanese = string.Empty;
    [Multiline]
	public string english = string.Empty;

	Text text;


	//文字サイズ変更関係
	static bool addFontSize_on = false;
	/// <summary>
	/// Static, so one call to addFontSize resizes every instance.
	/// </summary>
	static int addFontSize_x = 0;
	/// <summary>
	/// Per instance, captured in Start, so each Text keeps its own base size.
	/// </summary>
	int defaultFontSize = 0;
	static bool resetFontSize_on = false;

	public static void addFontSize(int x){
		UITextJpOrEn.addFontSize_on = true;
		UITextJpOrEn.addFontSize_x = x;

	}

	public static void resetFontSize(){
		UITextJpOrEn.addFontSize_on = false;

	}


	//日本語&英語切り替える場合、trueだったら次更新時更新
	bool englishstate;
	int skip_c = 0;
	/// <summary>
	/// Frames between language checks, so a switch can take up to 200 frames to show unless up is
	/// called directly.
	/// </summary>
	int skip = 200;

	void Start () {
		if(this.text == null){
			this.text = this.gameObject.GetComponent<Text>();
		}
		this.defaultFontSize = this.text.fontSize;
		
		this.up();
	}

	public void up(){
		if(this.text == null){
			this.text = this.gameObject.GetComponent<Text>();
		}
		if(SaveData.english){
			this.text.text = this.english;

		}else{
			this.text.text = this.japanese;
		}
		// Recording the state stops Update from rewriting the text until the language changes
		// again.
		this.englishstate = SaveData.english;
	}


	void Update () {

		this.skip_c++;
		if(this.skip_c >= this.skip){
			this.skip_c = 0;
			if(this.englishstate != SaveData.english){
				this.englishstate = SaveData.english;
				if(this.englishstate){
					this.text.text = this.english;
				}else{
					this.text.text = this.japanese;
				}
			}
		}


			if(addFontSize_on){
				// Adds to the default rather than the current size, so repeated frames don't
				// compound. Default 20 with addFontSize(4) gives 24, and resetFontSize returns it
				// to 20.
				if(this.text.fontSize != this.defaultFontSize + addFontSize_x){
					this.text.fontSize = this.defaultFontSize + addFontSize_x;
				}
			}else{
				if(defaultFontSize != this.text.fontSize){
					this.text.fontSize = this.defaultFontSize;
				}
			}

	}

}
