/*
 * Checks that object graphs survive the binary object streams and the PDS2 container, and that the
 * RPC layer serves calls and passes errors back. Node builds a graph with a back reference, a
 * mixed-key Hashtable, an array and a non-serialized field. Sealed can only be read back through a
 * registered surrogate. OldSettings and NewSettings, joined by a binder, show how stored fields
 * are matched to a renamed type. Write and Input wrap memory streams in binary object output and
 * input, and AssertGraph checks everything that MakeGraph set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.common.rpc.usage;
using TorreNia.LanveMex.common.serialization.attributes;
using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.pds.stream;
using Xunit;

namespace TorreNia.LanveMex.tests.serial
{
	public enum Kind { None, First, Second }

	public class Node
	{
		public string Name;
		public Kind Kind;
		public DateTime When;
		public double[] Samples;
		public Hashtable Table = new Hashtable();
		public List<Node> Children = new List<Node>();
		public Node Parent;
		public Sealed Part;
		/// <summary>
		/// AssertGraph expects the read-back value to be this initializer's, not the "changed" that
		/// MakeGraph writes.
		/// </summary>
		[NonSerialized] public string Cache = "initial";
	}

	/// <summary>No parameterless constructor: read back only through its surrogate.</summary>
	public class Sealed
	{
		public int Id;
		/// <summary>
		/// After reading, the surrogate's "surrogate" is expected here, while Id comes from the
		/// stream.
		/// </summary>
		[NonSerialized] public string MadeBy;
		public Sealed(int id, string madeBy) { Id = id; MadeBy = madeBy; }

		/// <summary>
		/// Makes the placeholder instance that the reader fills; it is used only when the input has
		/// AddSurrogate(typeof(Sealed)).
		/// </summary>
		[Surrogate(typeof(Sealed))]
		public static object Create(Type t) { return new Sealed(0, "surrogate"); }
	}

	public class OldSettings { public int Count; public string Removed; }
	/// <summary>
	/// Count matches by name; Removed has no match and is dropped, and Added keeps its initializer.
	/// </summary>
	public class NewSettings { public int Count; public string Added = "default"; }

	internal class RenameBinder : IBindingHelper
	{
		public System.Reflection.Assembly ResolveAssembly(string name) { return null; }
		/// <summary>
		/// Maps only the stored OldSettings type name to NewSettings and returns null for every
		/// other type.
		/// </summary>
		public Type ResolveType(string typename) { return typename == typeof(OldSettings).FullName ? typeof(NewSettings) : null; }
	}

	public class SerialTests
	{
		private static Node MakeGraph(bool withPart)
		{
			Node root = new Node();
			root.Name = "root";
			root.Kind = Kind.Second;
			root.When = new DateTime(2021, 3, 4, 5, 6, 7);
			root.Samples = new double[] { 1.5, -2.25, 1e9 };
			root.Table["key"] = 42L;
			root.Table[Kind.First] = "first";
			Node child = new Node();
			child.Name = "child";
			child.Parent = root;
			root.Children.Add(child);
			// The PDS test passes false and leaves Part null, so AssertGraph skips the Part
			// checks.
			root.Part = withPart ? new Sealed(7, "constructor") : null;
			root.Cache = "changed";
			return root;
		}

		private static byte[] Write(object obj)
		{
			MemoryStream memory = new MemoryStream();
			IObjectOutput output = ObjectStreamFactory.GetObjectOutput(memory, SerializationMode.Binary);
			output.WriteObject(obj);
			// Flush comes before ToArray, so buffered output reaches the memory stream.
			output.Flush();
			return memory.ToArray();
		}

		private static IObjectInput Input(byte[] bytes)
		{
			return ObjectStreamFactory.GetObjectInput(new MemoryStream(bytes), SerializationMode.Binary);
		}

		private static void AssertGraph(Node root, bool withPart)
		{
			Assert.Equal("root", root.Name);
			Assert.Equal(Kind.Second, root.Kind);
			Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), root.When);
			Assert.Equal(new double[] { 1.5, -2.25, 1e9 }, root.Samples);
			Assert.Equal(42L, root.Table["key"]);
			Assert.Equal("first", root.Table[Kind.First]);
			// Single returns the only child, and its Parent must be the same root instance, so the
			// cycle is read as one object.
			Assert.Same(root, Assert.Single(root.Children).Parent);
			Assert.Equal("initial", root.Cache);
			if (withPart)
			{
				Assert.Equal(7, root.Part.Id);
				Assert.Equal("surrogate", root.Part.MadeBy);
			}
		}

		[Fact]
		public void ObjectGraphIsReadBackThroughObjectStreams()
		{
			IObjectInput input = Input(Write(MakeGraph(true)));
			// The surrogate is registered after the input is made and before ReadObject.
			input.AddSurrogate(typeof(Sealed));
			AssertGraph((Node)input.ReadObject(), true);

			// without the surrogate the class cannot be created
			BasicException error = Assert.Throws<BasicException>(() => Input(Write(MakeGraph(true))).ReadObject());
			Assert.Equal("root", ((Node)error.PartiallyLoadedObject).Name);
		}

		[Fact]
		public void BinderMapsAStoredTypeAndFieldsAreMatchedByName()
		{
			OldSettings old = new OldSettings();
			old.Count = 3;
			old.Removed = "gone";
			IObjectInput input = Input(Write(old));
			input.AddBinder(new RenameBinder());
			NewSettings read = (NewSettings)input.ReadObject();
			Assert.Equal(3, read.Count);
			Assert.Equal("default", read.Added);
		}

		[Fact]
		public void Pds2ContainerIsWrittenWithItsSignatureAndReadBack()
		{
			IContainer container = PdsFactory.GetContainer();
			container.AddObject(MakeGraph(false));
			Patient patient = new Patient(5, "Smith", Patient.PatientGender.Female, new DateTime(1980, 1, 2), new Department(), new Position());
			container.AddObject(new Patient[] { patient });
			MemoryStream memory = new MemoryStream();
			container.Write(memory);
			byte[] bytes = memory.ToArray();
			// The written container starts with the 10 ASCII bytes "PDS2_01_00".
			Assert.Equal("PDS2_01_00", Encoding.ASCII.GetString(bytes, 0, 10));

			IContainer read = PdsFactory.GetContainer(new MemoryStream(bytes));
			AssertGraph((Node)read.GetFirstObject(typeof(Node)), false);
			Patient back = ((Patient[])read.GetFirstObject(typeof(Patient[])))[0];
			Assert.Equal("Smith", back.Name);
			Assert.Equal(Patient.PatientGender.Female, back.Gender);
			Assert.Equal(patient.BirthDate, back.BirthDate);

			// Overwrites the fifth header byte, so the signature no longer matches and reading
			// throws.
			bytes[4] = (byte)'3';
			Assert.Throws<PdsStreamFormatException>(() => PdsFactory.GetContainer(new MemoryStream(bytes)));
		}

		[Fact]
		public void RpcServerServesCalcAndPassesServerExceptionsAsRpcException()
		{
			// A listener on port 0 gets a free port from the system, then stops so RpcServer can
			// bind to it.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			RpcServer server = new RpcServer(IPAddress.Loopback, port);
			server.Start();
			try
			{
				CalcFactory factory = (CalcFactory)RpcClientSupport.CreateProxy("127.0.0.1", port,
					ReferenceRepository.GetServantReference(typeof(CalcFactory)), typeof(CalcFactory));
				ICalc calc = factory.createCalc();
				Assert.Equal(5, calc.sum(2, 3));
				// The server's NotSupportedException comes back as the InnerException of an
				// RpcException, with its message kept.
				RpcException error = Assert.Throws<RpcException>(() => calc.exception());
				Assert.IsType<NotSupportedException>(error.InnerException);
				Assert.Equal("unsupported method", error.InnerException.Message);
			}
			finally
			{
				// Client transports are closed before the server stops, and both happen even when
				// an assertion fails.
				RpcClientSupport.CloseAllTransports();
				server.Stop();
			}
		}

		[Fact]
		public void RpcTransportStopsWhenThePeerCloses()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			client.Connect((IPEndPoint)listener.LocalEndpoint);
			// The server transport wraps the accepted socket; the listener is no longer needed
			// once it is accepted.
			IRpcTransport transport = RpcTransportFactory.createServerTransport(listener.AcceptSocket());
			listener.Stop();
			try
			{
				client.Close();
				// Waits up to 5 s for the transport to notice the peer has closed and stop
				// running.
				System.Threading.SpinWait.SpinUntil(() => !transport.IsRunning(), 5000);
				Assert.False(transport.IsRunning());
			}
			finally
			{
				transport.Stop();
			}
		}
	}
}
