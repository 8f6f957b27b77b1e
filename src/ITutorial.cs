/*
 * Declares a tutorial contract that exposes only a parameterless task-completed event.
 */
using System;

public interface ITutorial
{
	event Action taskCompletedEvent;
}
