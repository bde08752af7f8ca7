/*
 * Callback signature with one argument, the userPersistantData object of a destroyed contact.
 */
namespace BulletSharp
{
    public delegate void ContactDestroyedEventHandler(object userPersistantData);
}
