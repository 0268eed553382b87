using System.Globalization;
using UnityEngine;

/// <summary>
/// Shows text through its tk2dTextMesh; a whole number gets its digits grouped with commas while
/// mIsCommaSeperated is set (7500 shows "7,500").
/// </summary>
[RequireComponent(typeof(tk2dTextMesh))]
public class NoDynamicTextMesh : MonoBehaviour
{
	public bool mIsCommaSeperated = true;

	public void SetText(string inText)
	{
		long number;
		if (mIsCommaSeperated && long.TryParse(inText, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
			inText = number.ToString("#,0", CultureInfo.InvariantCulture);

		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		textMesh.text = inText;
		textMesh.Commit();
	}
}
