 
 /*
  * Reasons a binding source can be rejected: none, or a duplicate on an action or action set.
  */
 namespace InControl
 {
 	public enum BindingSourceRejectionType
 	{
 		None,
 		DuplicateBindingOnAction,
 		DuplicateBindingOnActionSet
 	}
 }
