using System;
using System.Data;

namespace Multiband_OFDM_UWB
{
	/// <summary>
	/// Table of the waveform segments shown in the Waveform panel: one row per WfCore sequence, in the same order.
	/// </summary>
	public class DataTableSequences : DataTable
	{
		public const string ColumnSegmentName = "Segment Name";
		public const string ColumnSegmentType = "Segment Type";
		public const string ColumnNumberOfSamples = "Number of Samples";
		public const string ColumnComment = "Comment";

		public DataTableSequences()
		{
			TableName = "Sequences";
			CaseSensitive = true;			// names are told apart as WfCoreProject.FindSequence does
			Columns.Add(ColumnSegmentName, typeof(string)).Unique = true;
			Columns.Add(ColumnSegmentType, typeof(string));
			Columns.Add(ColumnNumberOfSamples, typeof(string));
			Columns.Add(ColumnComment, typeof(string));
		}

		// Adds a row for the sequence; false when there is no sequence or its name is already in the table.
		public bool AddRow(Sequence sequence)
		{
			if (sequence == null)
				return false;
			DataRow row = NewRow();
			row[ColumnSegmentName] = sequence.name;
			row[ColumnSegmentType] = sequence.compliant ? "Compliant" : "Development";
			row[ColumnNumberOfSamples] = sequence.numberOfSamples.ToString();
			row[ColumnComment] = sequence.comment;
			try
			{
				Rows.Add(row);
			}
			catch (ConstraintException)
			{
				return false;
			}
			return true;
		}

		public void ClearRows()
		{
			Rows.Clear();
		}
	}
}
