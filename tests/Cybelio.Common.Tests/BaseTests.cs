/*
 * Checks that Base's PropertyChanged reaches each subscribed handler with the object as sender,
 * and that a handler stops receiving it once removed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;

namespace Cybelio.Common.Tests
{
    public class BaseTests
    {
        class Person : Base
        {
            string name;

            public string Name
            {
                get { return name; }
                set
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [Fact]
        public void PropertyChangedReachesEverySubscriberUntilRemoved()
        {
            Person person = new Person();
            // Set with no subscribers, so raising the event then must not throw, and this change
            // reaches neither list.
            person.Name = "no subscriber yet";

            List<string> first = new List<string>();
            List<string> second = new List<string>();
            PropertyChangedEventHandler firstHandler = (sender, e) =>
            {
                Assert.Same(person, sender);
                first.Add(e.PropertyName);
            };
            person.PropertyChanged += firstHandler;
            person.PropertyChanged += (sender, e) => second.Add(e.PropertyName);

            person.Name = "Ada";
            person.PropertyChanged -= firstHandler;
            person.Name = "Grace";

            // Worked through: "Ada" reaches both handlers and "Grace" only the second, so first
            // holds one entry and second two.
            Assert.Equal(new[] { "Name" }, first);
            Assert.Equal(new[] { "Name", "Name" }, second);
        }
    }
}
