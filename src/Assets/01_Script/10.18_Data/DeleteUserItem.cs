/*
 * Declares an empty ResMng subclass whose constructor adds nothing.
 */
using UnityEngine;

public class DeleteUserItem : ResMng
{
    public DeleteUserItem()
	{

	}
}
