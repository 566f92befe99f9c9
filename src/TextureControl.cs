/*
 * Each frame, resizes the attached UITexture to a fraction m_Scale of the screen while keeping
 * m_AspectRatio_value as its width-to-height ratio. On screens at least that wide relative to
 * their height, height follows the screen and width is derived from it. Otherwise width follows
 * the screen and height is derived. The resize happens only while the texture's current width, or
 * height, does not exceed the scaled screen size.
 */
using UnityEngine;

public class TextureControl : MonoBehaviour {
	#region 成员
	//贴图缩放值
	public float m_Scale;
	//记录贴图横纵比:BasedOnWidth-基于贴图width的横纵比；BasedOnHeight-基于贴图height的横纵比
	public string m_AspectRatio;
	//记录横纵比的数值
	public float m_AspectRatio_value;
	//获取到的屏幕宽高
	public int m_width;
	public int m_height;
	#endregion
	
	#region 方法
	
	// Update is called once per frame
	void Update () {
		getScreenSize();
        // For example, a 1920x1080 screen (about 1.78) with a ratio of 1.5 chooses BasedOnHeight.
        // m_AspectRatio is recomputed every frame, so any value set in the inspector is
        // overwritten.
        if ((float)m_width / m_height >= m_AspectRatio_value)
        {
            m_AspectRatio = "BasedOnHeight";
        }
        else
        {
            m_AspectRatio = "BasedOnWidth";
        }

        if (m_AspectRatio == "BasedOnHeight" )
        {//贴图按照height等比缩放
            //如果贴图初始宽度等比例的放大大于横宽小于获取的屏幕宽度，按照宽度去等比例放大
            if (this.GetComponent<UITexture>().width <= m_width*m_Scale)
            {
                //等比例的缩放贴图
                this.GetComponent<UITexture>().height = (int)(m_height * m_Scale);
                // With scale 1 on that screen, height becomes 1080 and width becomes (int)(1080 *
                // 1.5) = 1620.
                this.GetComponent<UITexture>().width = (int)(this.GetComponent<UITexture>().height * m_AspectRatio_value);
            }
        }
        else if (m_AspectRatio == "BasedOnWidth" )
        {//贴图按照width等比缩放
            //如果贴图初始宽度等比例的放大大于横宽小于获取的屏幕宽度，按照宽度去等比例放大
            if (this.GetComponent<UITexture>().height <= m_height * m_Scale)
            {
                //等比例的缩放贴图
                this.GetComponent<UITexture>().width = (int)(m_width * m_Scale);
                // Width over the ratio gives the height. For example, width 1000 at a ratio of 2
                // gives height 500.
                this.GetComponent<UITexture>().height = (int)(this.GetComponent<UITexture>().width / m_AspectRatio_value);
            }
        }
	}
	
	//获取屏幕尺寸
	private void getScreenSize()
	{
		m_width=Screen.width;
		m_height=Screen.height;
	}
	#endregion
}
