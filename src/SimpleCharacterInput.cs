using UnityEngine;

/// <summary>
/// Example of character input without an analog stick.
/// Controlling a character with only two directions and a jump button.
/// </summary>
public class SimpleCharacterInput : RaycastCharacterInput
{	
	public bool alwaysRun = false;
	public bool jumpAndDownForDrop = false;
	public bool reverseInput = false;
	
	public bool controlsEnabled = true;
	
	private int movingDirection = 0;
	
	private Vector3 currScale;
	
	private bool parentReversed;
	
	public RaycastCharacterController2D controller;
        
        private void Update()
        {
        
        	// When hitting the letter R, refreshes the level. This is just for quick testing.
            if (Input.GetKey(KeyCode.R))
	        {
	            Application.LoadLevel(Application.loadedLevel);
	        }
        	
        	if (controlsEnabled)
        	{
        	
	        	// Cleared every frame so a released button never carries over.
	        	jumpButtonHeld = false;
	        	jumpButtonDown = false;
	        	dropFromPlatform = false;
	        	
	        	x = 0;
	        	y = 0;
	        	
	        	// Resolves left and right movement depending on touches
	        	if (TouchControlManager.Instance.rightBtnHeld && !TouchControlManager.Instance.leftBtnHeld) {
	        		if (!reverseInput)
			        {
			             // Single-direction input uses half magnitude, 0.5 rather than 1.
			             x = 0.5f;
			             movingDirection = 1;
			        }
			        else
			        {
			            x = -0.5f;
			            movingDirection = -1;
			        }
	        		
	        	} else if (TouchControlManager.Instance.leftBtnHeld && !TouchControlManager.Instance.rightBtnHeld) {
	        		if (!reverseInput)
			        {
			             x = -0.5f;
			             movingDirection = -1;
			        }
			        else
			        {
			             x = 0.5f;
			             movingDirection = 1;
			        }
	        	} else if (TouchControlManager.Instance.leftBtnHeld && TouchControlManager.Instance.rightBtnHeld) {
			         // Both buttons held keeps the last single-button direction. movingDirection
			         // starts at 0, so x stays 0 if both are pressed before either alone.
			         x = movingDirection * 0.5f;
			     }
			     
			     currScale = transform.localScale;
			     
			     parentReversed = false;
		        	
		        if (transform.parent != null)
		        {
		        	// A parent with negative x scale mirrors this character, so the flip test
		        	// below is inverted.
		        	if (transform.parent.localScale.x < 0)
		        	{
		        		parentReversed = true;
		        	}
		        }
			     
			     if (!parentReversed)
			     {
				     // Flip only when the controller's direction and the scale sign disagree. A
				     // direction of 0 never flips.
				     if ((controller.CurrentDirection > 0 && currScale.x < 0) || (controller.CurrentDirection < 0 && currScale.x > 0))
				     {
				     	transform.localScale = new Vector3((currScale.x * -1), currScale.y, currScale.z);   // Flips character to face the direction walked.
				     }     	
			     }
			     else
			     {
			     	if ((controller.CurrentDirection < 0 && currScale.x < 0) || (controller.CurrentDirection > 0 && currScale.x > 0))
				     {
				     	transform.localScale = new Vector3((currScale.x * -1), currScale.y, currScale.z);   // Flips character to face the direction walked.
				     }     
			     }
			    
			    // Resolves jumping depending on whether the player pressed the jump button
			    if (TouchControlManager.Instance.jumpBtnHeld)
			    {
			        jumpButtonHeld = true;
			        if (TouchControlManager.Instance.jumpBtnDown) {
			        
		             jumpButtonDown = true;
		             // swimButtonDown is not reset above, so it stays set while jump is held and
		             // clears only on release.
		             swimButtonDown = true;
		            
			        }
			    }
			    else
			    {
			    	jumpButtonDown = false;
			    	swimButtonDown = false;
			    }
		    }
	    }
	    
	    
	    /// <summary>
	    /// Toggles the controls in this script on or off.
	    /// </summary>
	    public void toggleControlsEnabled()
	    {
	    	controlsEnabled = !controlsEnabled;
	    	
	    	// Turns off left and right movement when controls are being disabled.
	    	if (!controlsEnabled)
	    	{
	    		// Only x is zeroed. The jump flags keep their last values while Update skips this
	    		// block.
	    		x = 0;
	    	}
	    }
	    
	    
}
