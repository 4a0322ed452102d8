/*
 * Preset save and load requests: PresetsEventArgs holds the preset ID, the request Type and a
 * DataTable of configuration data, and the two factories fix Type to Save or Load.
 */
using System;
using System.Data;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Events.Presets
{
	public class PresetsMessageEventArgs : PresetsEventArgs
	{
		public PresetsMessageEventArgs(
			PresetNotification type,
			int presetId,
			DataTable presetData)
		{
			PresetId = presetId;
			// The DataTable reference is stored as given, so later changes to that table show
			// through PresetData.
			PresetData = presetData;
			Type = type;
		}
		
		public static PresetsMessageEventArgs SavePreset(
			int presetId,
			DataTable presetData)
			=> new PresetsMessageEventArgs(PresetNotification.Save, presetId, presetData);

		public static PresetsMessageEventArgs LoadPreset(
			int presetId,
			DataTable presetData)
			=> new PresetsMessageEventArgs(PresetNotification.Load, presetId, presetData);
	}
	
	public abstract class PresetsEventArgs : EventArgs
	{
		/// <summary>
		/// Template ID
		/// </summary>
		public int PresetId { get; set; }
        
		public PresetNotification Type { get; set; }
		
		/// <summary>
		/// Device configuration data
		/// </summary>
		public DataTable PresetData { get; set; }
	}
}
