// Stand-in for TextMesh Pro: texts that keep their string. Nothing is drawn.
using UnityEngine;

namespace TMPro;

public class TMP_Text : Component
{
    public string text = "";
}

public class TextMeshProUGUI : TMP_Text { }

public class TMP_InputField : Component
{
    public string text = "";
}
