// Stand-in for MvvmCross 3's Messenger plugin: publish and subscribe by message type.
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.Plugins.Messenger
{
	public abstract class MvxMessage
	{
		/// <summary>
		/// A null sender is stored as is here, whereas MvvmCross's MvxMessage throws
		/// ArgumentNullException for it.
		/// </summary>
		protected MvxMessage(object sender)
		{
			Sender = sender;
		}

		public object Sender { get; private set; }
	}

	/// <summary>
	/// A weak subscription lives as long as its token (which holds the delivery action), a strong
	/// one until it is unsubscribed.
	/// </summary>
	public enum MvxReference
	{
		Weak,
		Strong
	}

	public sealed class MvxSubscriptionToken : IDisposable
	{
		private readonly Action<Guid> unsubscribe;
		private readonly object deliveryAction;

		internal MvxSubscriptionToken(Guid id, Action<Guid> unsubscribe, object deliveryAction)
		{
			Id = id;
			this.unsubscribe = unsubscribe;
			this.deliveryAction = deliveryAction;
		}

		public Guid Id { get; private set; }

		public void Dispose()
		{
			unsubscribe(Id);
		}
	}

	/// <summary>
	/// This interface lacks MvvmCross's SubscribeOnThreadPool and its members that count or purge
	/// subscriptions.
	/// </summary>
	public interface IMvxMessenger
	{
		MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;

		MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;

		void Unsubscribe<TMessage>(MvxSubscriptionToken mvxSubscriptionId) where TMessage : MvxMessage;

		void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
	}

	/// <summary>Delivers on the publishing thread, or on the UI thread for SubscribeOnMainThread.</summary>
	public class MvxMessengerHub : IMvxMessenger
	{
		private readonly Dictionary<Type, Dictionary<Guid, Subscription>> subscriptions = new Dictionary<Type, Dictionary<Guid, Subscription>>();

		public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
		{
			return Add(deliveryAction, reference, false);
		}

		public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
		{
			return Add(deliveryAction, reference, true);
		}

		public void Unsubscribe<TMessage>(MvxSubscriptionToken mvxSubscriptionId) where TMessage : MvxMessage
		{
			Remove(typeof(TMessage), mvxSubscriptionId.Id);
		}

		/// <summary>
		/// A null message is delivered to subscribers here, whereas MvvmCross's hub throws
		/// ArgumentNullException for it.
		/// </summary>
		public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
		{
			List<KeyValuePair<Guid, Subscription>> current;
			lock (subscriptions)
			{
				Dictionary<Guid, Subscription> ofType;
				if (!subscriptions.TryGetValue(typeof(TMessage), out ofType))
				{
					return;
				}

				current = ofType.ToList();
			}

			foreach (var entry in current)
			{
				var action = (Action<TMessage>)entry.Value.Action;
				if (action == null)
				{
					Remove(typeof(TMessage), entry.Key);
				}
				else if (entry.Value.OnMainThread && MvxSingleton<IMvxMainThreadDispatcher>.Instance != null)
				{
					MvxSingleton<IMvxMainThreadDispatcher>.Instance.RequestMainThreadAction(() => action(message));
				}
				else
				{
					action(message);
				}
			}
		}

		private MvxSubscriptionToken Add<TMessage>(Action<TMessage> deliveryAction, MvxReference reference, bool onMainThread)
		{
			var id = Guid.NewGuid();
			lock (subscriptions)
			{
				Dictionary<Guid, Subscription> ofType;
				if (!subscriptions.TryGetValue(typeof(TMessage), out ofType))
				{
					subscriptions[typeof(TMessage)] = ofType = new Dictionary<Guid, Subscription>();
				}

				ofType[id] = new Subscription(deliveryAction, reference, onMainThread);
			}

			return new MvxSubscriptionToken(id, i => Remove(typeof(TMessage), i), deliveryAction);
		}

		private void Remove(Type messageType, Guid id)
		{
			lock (subscriptions)
			{
				Dictionary<Guid, Subscription> ofType;
				if (subscriptions.TryGetValue(messageType, out ofType))
				{
					ofType.Remove(id);
				}
			}
		}

		private class Subscription
		{
			private readonly Delegate strongAction;
			private readonly WeakReference<Delegate> weakAction;

			public Subscription(Delegate action, MvxReference reference, bool onMainThread)
			{
				if (reference == MvxReference.Strong)
				{
					strongAction = action;
				}
				else
				{
					weakAction = new WeakReference<Delegate>(action);
				}

				OnMainThread = onMainThread;
			}

			public bool OnMainThread { get; private set; }

			/// <summary>Null once a weak subscription's action has been collected.</summary>
			public Delegate Action
			{
				get
				{
					Delegate action;
					return strongAction ?? (weakAction.TryGetTarget(out action) ? action : null);
				}
			}
		}
	}
}
