/*
 * Swaps each "<prefix:value>" tag in the text for a single placeholder glyph before Unity lays out
 * the text, then draws a sprite over where each placeholder lands. OnPopulateMesh records where
 * each tag falls in the reduced text and builds the mesh from that reduced text. It then blanks
 * each placeholder's UVs and stores one ImageInfo per tag. LateUpdate sees the hasChange flag,
 * destroys the previous child Image objects and creates new ones from m_imageInfos, so the two
 * methods share that list and the flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using TalviVan;


public class ImageText:Text {
	private bool hasChange;
	private string left_text;
	private string right_text;
	/// <summary>
	/// Matches "&lt;...&gt;" with no whitespace or angle brackets inside and at least one colon;
	/// group 1 is the text between the brackets.
	/// </summary>
	private static readonly Regex TagRegex = new Regex(@"<([^\s<>:]*:[^\s<>]*)>", RegexOptions.Multiline);
	private List<GameObject> objs=new List<GameObject>();
	private List<ImageInfo> m_imageInfos=new List<ImageInfo>();
	protected override void OnPopulateMesh(VertexHelper toFill) {
	

		List<int> m_indexs = new List<int>();
		List<string> m_tags = new List<string>();
		int tagCount = 0;

		foreach (Match match in TagRegex.Matches(m_Text)) {
			// Each earlier tag shrinks to one character, so its length minus one is subtracted.
			// For "ab<item:3>c<icon:x>" the indexes are 2, then 11 - 7 = 4, which match "ab一c一".
			m_indexs.Add(match.Index - tagCount);
			m_tags.Add(match.Groups[1].Value);
			tagCount += match.Length - 1;
		}
		string oriText=m_Text;
        // The placeholder is laid out as a normal glyph; m_Text is restored straight after so the
        // stored text keeps its tags.
        string tmpText = TagRegex.Replace(oriText, "一");
		m_Text =tmpText;
		base.OnPopulateMesh(toFill);
		m_Text=oriText;
		

		var verts = new List<UIVertex>();
		toFill.GetUIVertexStream(verts);

		if (m_imageInfos == null) {
			m_imageInfos = new List<ImageInfo> ();
		}
		m_imageInfos.Clear ();

		for (var i = 0; i < m_indexs.Count; i++) {
			int index = m_indexs[i];
			string tagString = m_tags[i];
			// The vertex stream holds six vertices (two triangles) per character, so the tag at
			// index 2 starts at vertex 12.
			int start = index * 6;

			// Indexes only grow, so once one tag has no generated vertices, none of the later tags
			// do either.
			if (start >= verts.Count) {
				break;
			}

			UIVertex v1 = verts[start];
			UIVertex v2 = verts[start + 1];
			UIVertex v3 = verts[start + 2];
			// Stream vertices 0, 1, 2 and 4 are the quad's four distinct corners. VertexHelper
			// stores four per quad, hence the 4*index targets below.
			UIVertex v4 = verts[start + 4];

			// Zero UVs make the placeholder glyph's quad sample the font texture at the origin,
			// not the glyph.
			v1.uv0=Vector3.zero;
			v2.uv0=Vector3.zero;
			v3.uv0=Vector3.zero;
			v4.uv0=Vector3.zero;

			toFill.SetUIVertex(v1,4*index);
			toFill.SetUIVertex(v2,4*index+1);
			toFill.SetUIVertex(v3,4*index+2);
			toFill.SetUIVertex(v4,4*index+3);

			Sprite sp=new Sprite();
                if (tagString.Substring(0,tagString.IndexOf(":"))=="item") {
				
                // "item" tags need an integer after the first colon; Convert.ToInt32 throws on
                // anything else.
                int id=System.Convert.ToInt32(tagString.Substring(tagString.IndexOf(":") + 1));
				sp = SlotsResourcesLoader.GetSymbolSprite(id);

			} else {
				string spName = tagString.Substring (tagString.IndexOf (":") + 1);
				sp=SlotsResourcesLoader.GetSprite(spName);
			}



			// The corner average is the placeholder's centre in the text's local space and becomes
			// the image's localPosition.
			Vector3 imagePos = (v1.position + v2.position + v3.position + v4.position) / 4;
			ImageInfo imageInfo = new ImageInfo (sp,imagePos,fontSize);
			m_imageInfos.Add (imageInfo);

		}

		hasChange = true;
	}

	/// <summary>
	/// Runs once per rebuilt mesh. Clearing hasChange first means the children are rebuilt only
	/// after OnPopulateMesh runs again.
	/// </summary>
	void LateUpdate(){
		if (hasChange) {
			hasChange = false;
			foreach (var go in objs) {
				Destroy (go);
			}
			objs = new List<GameObject> ();

            foreach (ImageInfo imageinfo in m_imageInfos) {
				var go = new GameObject ();
				go.transform.SetParent (transform);
				go.name = "TextImage";


				var image= go.AddComponent<Image>();
				var rt = go.GetComponent<RectTransform>();

				// Each image is square, ten units larger than the font size captured when the mesh
				// was built.
				rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,imageinfo.Size+10);
				rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,imageinfo.Size+10);
				image.sprite = imageinfo.Sprite;
				image.transform.localScale=new Vector3(1f,1f,1f);
				image.transform.localPosition=imageinfo.Position;
				objs.Add (go);
			}
		}
		
	}
}



public class ImageInfo{
	public ImageInfo(Sprite sprite, Vector3 position,int size){
		this.Sprite = sprite;
		this.Position = position;
		this.Size =size;
	}
	public Sprite Sprite { get; private set;}
	public Vector3 Position { get; private set;}
	public int Size { get; private set;}
}
