// Stand-in for BusinessObjects.ReportEngine, the XI 3 Report Engine's prompt interfaces,
// with a small implementation of them such as the engine hands in: a prompt keeps the values
// entered last and lists its data providers. Collections count from 0.
using System;
using System.Collections.ObjectModel;

namespace BusinessObjects.ReportEngine
{
    public class REException : Exception
    {
        public REException(string message) : base(message)
        {
        }
    }

    public interface IDataProvider
    {
        string Name { get; }
        string ID { get; }
    }

    public interface IDataProviders
    {
        int Count { get; }
        IDataProvider this[int index] { get; }
    }

    public interface IPrompt
    {
        string Name { get; }
        void EnterValues(string[] values);
        Array GetCurrentValues();
        IDataProviders GetDataProviders();
    }

    public interface IPrompts
    {
        int Count { get; }
        IPrompt this[int index] { get; }
        IPrompt this[string name] { get; }
    }

    public class DataProvider : IDataProvider
    {
        public DataProvider(string name, string id)
        {
            Name = name;
            ID = id;
        }

        public string Name { get; }
        public string ID { get; }
    }

    public class DataProviders : Collection<IDataProvider>, IDataProviders
    {
    }

    public class Prompt : IPrompt
    {
        private string[] currentValues = new string[0];
        private readonly DataProviders dataProviders = new DataProviders();

        public Prompt(string name, params IDataProvider[] providers)
        {
            Name = name;
            foreach (IDataProvider provider in providers)
            {
                dataProviders.Add(provider);
            }
        }

        public string Name { get; }

        public void EnterValues(string[] values)
        {
            currentValues = (string[]) values.Clone();
        }

        public Array GetCurrentValues()
        {
            return (string[]) currentValues.Clone();
        }

        public IDataProviders GetDataProviders()
        {
            return dataProviders;
        }
    }

    public class Prompts : Collection<IPrompt>, IPrompts
    {
        public IPrompt this[string name]
        {
            get
            {
                foreach (IPrompt prompt in this)
                {
                    if (prompt.Name == name)
                    {
                        return prompt;
                    }
                }
                throw new REException("No prompt named " + name);
            }
        }
    }
}
