using UnityEngine;

/// <summary>
/// ObjectMouseCtr with an index: a press also hands nIndex back through G_Signal_Common.nSelectIndex.
/// </summary>
public class ObjectMouseCtr_Index : ObjectMouseCtr {

	public int nIndex;

	// 마우스 왼쪽클릭 시 한번 불림.
	public new void OnMouseDown()
	{
		base.OnMouseDown();
		G_Signal_Common.Instance.nSelectIndex = nIndex;
	}
}
