/*
 * Checks that stored records can still be read: version-1 server and home info JSON is upgraded to
 * version 2 while Json.NET reads it, and JSON written by the current types reads back unchanged.
 * PackedContent packs objects through a JSON packing kit and its context, and survives a JSON
 * round trip inside a handover. Ver1ServerInfo is the shared version-1 sample, which some facts
 * edit by string replacement to add or remove a single field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Coding;
using ElbeRix.Flow.Communication;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Environment;
using ElbeRix.Framework.Serialization;
using ElbeRix.Framework.Util;
using Newtonsoft.Json;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Dc
{
    // J6: version-1 records read through the back-compatible JSON; J7: PackedContent.
    public class StoredJsonAndPackingTests
    {
        /// <summary>
        /// The version-1 layout keeps the assembly version as four separate position fields and has
        /// no Version, Features, AzureClientId or AzureTenant field.
        /// </summary>
        private const string Ver1ServerInfo = "{\"InstallationName\":\"Plant\",\"Version\":\"6.12.1\",\"ServerAddress\":\"http://s\","
            + "\"VersionFirstPosition\":0,\"VersionSecondPosition\":12,\"VersionThirdPosition\":1,\"VersionFourthPosition\":7,"
            + "\"Languages\":[{\"Code\":\"en\",\"Name\":\"English\"}],\"HelpEmailAddress\":\"help@s\",\"TranslationsXml\":\"<t/>\"}";

        /// <summary>
        /// A packable payload with a list, to show that collections come back after unpacking.
        /// </summary>
        public class Order : ICanBePacked
        {
            public string Number { get; set; }
            public List<string> Lines { get; set; }
        }

        [Fact]
        public void Version1ServerInfoIsUpgradedWhenRead()
        {
            var info = JsonConvert.DeserializeObject<SharedServerInfo>(Ver1ServerInfo);

            // Reading upgrades the record: Version becomes 2, the missing Azure fields become
            // empty strings, and the features include error-handling support.
            Assert.Equal(2, info.Version);
            Assert.Equal("6.12.1.7", info.NcAssemblyVersion.VersionInfo);
            Assert.Equal(new[] { "Plant", "http://s", "help@s", "<t/>", "", "" },
                new[] { info.InstallationName, info.ServerAddress, info.HelpEmailAddress, info.TranslationsXml, info.AzureClientId, info.AzureTenant });
            Assert.Equal("English", info.Languages.Single().Name);
            Assert.True(FeatureFlags.FeatureSet.Parse(info.Features).HasFeature(FeatureFlags.FlowFeature.IsErrorHandlingSupported));
        }

        [Fact]
        public void NestedVersion1AssemblyVersionWinsOverThePositions()
        {
            var json = Ver1ServerInfo.Replace("\"VersionFirstPosition\"", "\"NcAssemblyVersion\":{\"Major\":0,\"Minor\":9,\"Build\":8,\"Revision\":7},\"VersionFirstPosition\"");

            Assert.Equal("0.9.8.7", JsonConvert.DeserializeObject<SharedServerInfo>(json).NcAssemblyVersion.VersionInfo);
        }

        [Fact]
        public void CurrentServerInfoIsReadAsItIs()
        {
            // JSON written by the current type is not upgraded: Languages stays null, and an empty
            // Features string carries no features.
            var json = JsonConvert.SerializeObject(new SharedServerInfo { InstallationName = "Now", Features = "" });

            var info = JsonConvert.DeserializeObject<SharedServerInfo>(json);

            Assert.Equal("Now", info.InstallationName);
            Assert.Equal("", info.Features);
            Assert.Null(info.Languages);
            Assert.False(FeatureFlags.FeatureSet.Parse(info.Features).HasFeature(FeatureFlags.FlowFeature.IsErrorHandlingSupported));
        }

        [Fact]
        public void Version1ServerInfoWithoutLanguagesIsRefused()
        {
            var json = Ver1ServerInfo.Replace("\"Languages\":[{\"Code\":\"en\",\"Name\":\"English\"}],", "");

            // A version-1 record without Languages throws ArgumentNullException during reading.
            Assert.Throws<ArgumentNullException>(() => JsonConvert.DeserializeObject<SharedServerInfo>(json));
        }

        [Fact]
        public void Version1FlowHomeInfoIsUpgradedWithTheLocalFrameworkVersion()
        {
            // The version-1 home record has no server version, so the upgrade fills it with the
            // local framework assembly version.
            var json = "{\"FlowHomeAddress\":\"http://home\",\"ServerAddress\":\"http://s\",\"ServerTime\":\"2024-03-05T10:00:00Z\"}";

            var home = JsonConvert.DeserializeObject<SharedFlowHomeInfo>(json);

            Assert.Equal(2, home.Version);
            Assert.Equal("http://home", home.FlowHomeAddress);
            // ServerTime is compared in UTC so that the result does not depend on the machine's
            // time zone.
            Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc), home.ServerTime.ToUniversalTime());
            Assert.Equal(AssemblyUtil.FrameworkAssemblyVersion.VersionInfo, home.FlowServerVersion.VersionInfo);
        }

        [Fact]
        public void PackedContentRoundTripsThroughKitContextAndJson()
        {
            var kit = new JsonPackingKit();
            var context = kit.CreatePackingContext();
            // The kit is pushed onto the context before Create is given that context.
            context.Push(kit);
            var order = new Order { Number = "42", Lines = new List<string> { "a", "b" } };

            var packed = PackedContent<Order>.Create(order, context);
            // Serializing the handover and reading it back shows that the packed data survives
            // JSON.
            var sent = JsonConvert.DeserializeObject<SharedHandover>(JsonConvert.SerializeObject(new SharedHandover { DeliverableExecution = packed }));

            Assert.Equal(new[] { "a", "b" }, sent.DeliverableExecution.Unpack<Order>(kit).Lines);
            // Content rebuilt from its raw Data alone unpacks the same way, as do the overloads
            // below that take the context or a string.
            Assert.Equal("42", PackedContent<Order>.Create(packed.Data).Unpack(kit, c => { }).Number);
            Assert.Equal("42", packed.Unpack(context).Number);
            Assert.Equal("42", packed.Unpack(kit, "context").Number);
        }

        [Fact]
        public void OnlyPackableObjectsArePacked()
        {
            // A string does not implement ICanBePacked, so Create throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => PackedContent<string>.Create("text", new JsonPackingKit()));
        }
    }
}
