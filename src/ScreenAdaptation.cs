/*
 * Chooses the CanvasScaler match mode by comparing the screen aspect with a 1370 x 768 reference
 * (about 1.784): narrower screens match width (0) and others match height (1); e.g. 1024 x 768
 * gives 1.333, so width.
 */
using UnityEngine;
  
public class ScreenAdaptation : MonoBehaviour 
{

	void Start () 
	{

		float nWidth = 1370;
		float nHeight = 768;
		float deviceWidth = 0;
		float deviceHeight = 0;

		//获取当前设备的屏幕宽高
		deviceWidth = Screen.width;
		deviceHeight = Screen.height;

		float  scale_a = nWidth / nHeight;
		float scale_d = deviceWidth / deviceHeight;

		float scale_result = 0;

		//如果预设的屏幕宽高的比值大于当前设备的屏幕比例 则执行缩放操作
		if (scale_d < scale_a) {
			scale_result = scale_a / scale_d;
		}

		UnityEngine.UI.CanvasScaler CS = transform.GetComponent<UnityEngine.UI.CanvasScaler> ();

		if(scale_result == 0)
		{
			CS.matchWidthOrHeight = 1;
		}
		else
		{
			CS.matchWidthOrHeight = 0;
		}
	}
}
