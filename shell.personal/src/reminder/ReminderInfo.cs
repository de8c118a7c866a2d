/*
 * Reminder schedule with one entry per part of day, defaulting to 9:00, 14:00 and 17:45, all
 * enabled.
 */
using System;
using System.Collections.Generic;

namespace TorreNia.LanveMex.shell.personal.reminder
{
	public class ScheduleItem
	{
		public PartOfDay PartOfDay;
		public DateTime Time;
		public bool Enabled = true;

		public ScheduleItem( bool enabled, PartOfDay partOfDay, DateTime time )
		{
			Enabled = enabled;
			PartOfDay = partOfDay;
			Time = time;
		}
	}

	public class ReminderSettings
	{
		private bool m_bReminderEnabled = true;

		public bool ReminderEnabled
		{
			get { return m_bReminderEnabled; }
			set { m_bReminderEnabled = value; }
		}

		public Dictionary<PartOfDay, ScheduleItem> Items = new Dictionary<PartOfDay, ScheduleItem>();

		public ReminderSettings()
		{
			Items.Clear();
			AddItem(true, PartOfDay.Morning, 9, 0, 0);
			AddItem(true, PartOfDay.Day, 14, 0, 0);
			AddItem(true, PartOfDay.Evening, 17, 45, 0);
		}

		/// <summary>
		/// Only the time of day matters, because the date is fixed at 1/1/1. Dictionary.Add throws
		/// on a duplicate part of day, and DateTime throws for an out-of-range hour, minute or
		/// second.
		/// </summary>
		public void AddItem(bool bEnabled, PartOfDay partOfDay, int hour, int minute, int seconds)
		{
			Items.Add(partOfDay, new ScheduleItem(
				bEnabled,
				partOfDay,
				new DateTime(1, 1, 1, hour, minute, seconds))
				);
		}
	}
}
