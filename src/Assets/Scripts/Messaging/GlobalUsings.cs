// Many scripts write EventSystem.X and QueuedMessage.X with only "using Messaging;" in scope.
global using EventSystem = Messaging.EventSystem;
global using QueuedMessage = Messaging.QueuedMessage;
