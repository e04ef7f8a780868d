/*
 * Unity component holding only public fields and no logic: left and right title, description and
 * image strings, a middle image and type, and a float scale.
 */
using UnityEngine;
using LitJson;

public class LoadingThemeData : MonoBehaviour {
	public  string left_title;
	public  string left_descript;
	public  string left_image;
	public  string right_title;
	public  string right_descript;
	public  string right_image;
	public  string middle_image;
	public  string middle_type;
	public  float scale;

}
