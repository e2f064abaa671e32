/*
 * Summary of one workflow execution: its handover, execution, process and optional group keys, its
 * status and header, title and task name, last and pegged users, creation and pick-up dates, group
 * push notification settings, allowed roles and packed public properties. The full constructor
 * normalizes two inputs. It copies the roles into a fresh list and replaces a null
 * public-properties payload with an empty PackedContent. Everything else is stored as given. A
 * second constructor, marked ForDeserializationOnly, leaves every reference property null.
 */
using ElbeRix.Coding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedExecutionInfo
	{
		public SharedExecutionInfo(
			Guid handoverIdentity,
			Guid executionIdentity,
			Guid? executionGroupKey,
			Guid processIdentity,
			SharedExecutionStatus status,
			SharedWorkflowHeader workflowHeader,
			SharedMultilanguageString title,
			SharedMultilanguageString taskName,
			string lastUser,
			string lastUserFullName,
			DateTime creationDate,
			DateTime? pickUpDate,
			string peggedUser,
			bool shouldSendGroupPushNotification,
			SharedMultilanguageString groupPushNotification,
			IEnumerable<string> rolesOrNull,
			PackedContent publicProperties,
			string calculatedProcessIdentity)
		{
			HandoverIdentity = handoverIdentity;
			ExecutionIdentity = executionIdentity;
			ProcessIdentity = processIdentity;
			Status = status;
			WorkflowHeader = workflowHeader;
			Title = title;
			TaskName = taskName;
			LastUser = lastUser;
			LastUserFullName = lastUserFullName;
			CreationDate = creationDate;
			PickUpDate = pickUpDate;
			PeggedUser = peggedUser;
			// ToList copies the roles, so later changes to the caller's sequence do not show here,
			// and a deferred query runs now; a null argument stays null.
			RolesOrNull = rolesOrNull?.ToList();
			ShouldSendGroupPushNotification = shouldSendGroupPushNotification;
			GroupPushNotification = groupPushNotification;
			ExecutionGroupKey = executionGroupKey;
			// After this constructor PublicProperties is never null: a missing payload becomes a
			// PackedContent whose Data is null.
			PublicProperties = publicProperties ?? new PackedContent();
			CalculatedProcessIdentity = calculatedProcessIdentity;
		}

		public Guid HandoverIdentity { get; set; }

		public Guid ExecutionIdentity { get; set; }

		public Guid? ExecutionGroupKey { get; set; }

		public Guid ProcessIdentity { get; set; }

		public string CalculatedProcessIdentity { get; set; }

		public SharedExecutionStatus Status { get; set; }

		public SharedWorkflowHeader WorkflowHeader { get; set; }

		public SharedMultilanguageString Title { get; set; }

		public SharedMultilanguageString TaskName { get; set; }

		public string LastUser { get; set; }

		public string LastUserFullName { get; set; }

		public string PeggedUser { get; set; }

		public DateTime CreationDate { get; set; }

		public DateTime? PickUpDate { get; set; }

		public bool ShouldSendGroupPushNotification { get; set; }

		public SharedMultilanguageString GroupPushNotification { get; set; }

		public List<string> RolesOrNull { get; set; }

		public PackedContent PublicProperties { get; set; }

		/// <summary>
		/// Unlike the full constructor, this one leaves PublicProperties and RolesOrNull null, so
		/// code reading objects built this way must allow for a null PublicProperties.
		/// </summary>
		[ForDeserializationOnly]
		public SharedExecutionInfo()
		{
		}
	}
}
