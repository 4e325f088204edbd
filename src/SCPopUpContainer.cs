/// <summary>
/// Singly linked list of popups, kept in ascending priority when enQueueObject is used. Reading or
/// removing from an empty container throws a null dereference.
/// </summary>
public class SCPopUpContainer
{
	private QueueNode head;

	private int count;

	public SCPopUpContainer()
	{
		count = 0;
		head = null;
	}

	public SCBasePopUp getHead()
	{
		return head.object1;
	}

	/// <summary>
	/// Removes the head, the lowest priority value.
	/// </summary>
	public SCBasePopUp pop()
	{
		QueueNode oldHead = head;
		head = head.next;
		SCBasePopUp result = oldHead.object1;
		count--;
		return result;
	}

	/// <summary>
	/// Removes the second node and leaves the head in place; it needs at least two entries.
	/// </summary>
	public SCBasePopUp popNextNode()
	{
		QueueNode second = head.next;
		head.next = second.next;
		SCBasePopUp result = second.object1;
		count--;
		return result;
	}

	public int getCount()
	{
		return count;
	}

	public SCBasePopUp deQueueObjectR()
	{
		SCBasePopUp result = head.object1;
		head = head.next;
		count--;
		return result;
	}

	/// <summary>
	/// Puts the popup in front with priority 0, ahead of any ordering.
	/// </summary>
	public void push(SCBasePopUp popUp)
	{
		QueueNode node = new QueueNode(popUp, 0f);
		count++;
		if (head == null)
		{
			head = node;
			return;
		}
		node.next = head;
		head = node;
	}

	/// <summary>
	/// Inserts before the first later node whose priority is strictly greater, so equal priorities
	/// stay first-in-first-out. The head is compared before the scan: e.g. for heads 5,7
	/// pushing 3 gives 3,5,7.
	/// </summary>
	public void enQueueObject(SCBasePopUp popUp, float priority)
	{
		QueueNode node = new QueueNode(popUp, priority);
		count++;
		if (head == null)
		{
			head = node;
			return;
		}
		if (node.priority < head.priority)
		{
			node.next = head;
			head = node;
			return;
		}
		QueueNode current = head;
		while (current.next != null)
		{
			if (current.next.priority > node.priority)
			{
				node.next = current.next;
				current.next = node;
				return;
			}
			current = current.next;
		}
		// Reached only when no later node has a greater priority: it goes at the tail.
		current.next = node;
	}
}

internal class QueueNode
{
	public float priority;

	public QueueNode next;

	public SCBasePopUp object1;

	public QueueNode(SCBasePopUp popUp, float priority)
	{
		object1 = popUp;
		this.priority = priority;
		next = null;
	}
}
