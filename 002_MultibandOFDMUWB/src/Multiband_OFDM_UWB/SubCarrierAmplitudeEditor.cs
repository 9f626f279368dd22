/*
 * Lets a property grid edit a Sequence.SubCarrierAmplitude value in a modal dialog. GetEditStyle
 * asks for a modal editor, and EditValue passes the current value to the form and returns the
 * form's value once the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace Multiband_OFDM_UWB
{
    class SubCarrierAmplitudeEditor : UITypeEditor 
    { 

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
        {
    	     return UITypeEditorEditStyle.Modal;
            
        } 
 
        public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object value) 
        { 

	
            using (frmSubCarrierAmplitude f = new frmSubCarrierAmplitude((Sequence.SubCarrierAmplitude)value))
            {
                f.ShowDialog();
                // The dialog result is not checked, so closing or cancelling the dialog still
                // returns f.subCarrierAmp.
                return f.subCarrierAmp;
            }
	    } 
    }

} //namespace Multiband_OFDM_UWB 
