using UnityEngine;

// Start panel of the selected play box, shown over the menu by Loading (its PanelSimpleFade fades it in).
public class StartPanelManager : MonoBehaviour
{
	public UILabel Title;
	public UILabelWriter Description;

	public void init(bool animate)
	{
		Title.text = Master.SelectedPlayBox.FullTitleAndNumber;
		Description.setText(Master.SelectedPlayBox.BoxDescription, animate);
	}
}
