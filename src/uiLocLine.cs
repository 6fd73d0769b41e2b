/*
 * Builds a text line from an ordered list of localized keys, literal text, supplied variables and
 * newlines, writes it to the first Text on this object or its children, and fires
 * "OnLocalizedLineSet". It refreshes at Start and, when allowDisable is false, every frame;
 * AssignVariables rebuilds immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiLocLine : MonoBehaviour {
	[System.Serializable]
	public class Element{
		public enum ElmType{
			Localized,
			Direct,
			Var,
			Newline
		}

		public ElmType type;
		[LocalizationField]
		public string value = string.Empty;
	}

	public Element[] elements;
	string[] variables = new string[0];
	public bool allowDisable = true;

	public void AssignVariables(string[] v){
		variables = v;
		SetLocLine ();
	}

	public string GenerateLine(){
		string s = string.Empty;
		int index = 0;

		for(int i = 0; i < elements.Length; i++){
			switch(elements[i].type){
				case Element.ElmType.Localized:{s += LocalizationSys.GetWithKey(elements[i].value);}break;
				case Element.ElmType.Direct:{s += elements[i].value;}break;
				case Element.ElmType.Var:{
					// Var elements consume variables in order; with two variables, a third Var
					// element appends the "$(OOB)" marker instead.
					if(index < variables.Length){
						s += variables[index];
						index++;
					}
					else{
						s += "$(OOB)";
					}
				}break;
				case Element.ElmType.Newline:{s += "\n";}break;
			}
		}

		return s;
	}

	public void SetLocLine(){
		Text T = GetComponentInChildren<Text>();
		if(T){
			T.text = GenerateLine();
			TriggerHandler.FireTrigger(gameObject, "OnLocalizedLineSet");
		}
	}

	void Start(){
		SetLocLine();
		if(allowDisable){
			enabled = false;
		}
	}

	void Update(){
		SetLocLine();
		if(allowDisable){
			enabled = false;
		}
	}
}
