// The payloads that NetServiceMgr hands to axisSocket.Emit. The game built them as C# anonymous objects, like the
// `new { body = JsonEncrypt(...) }` that NetServiceMgr still writes; the decompiler named those anonymous types sr, ss<T>
// and su<T1, T2>. These small classes stand for them: public read-only properties named as the anonymous type's members,
// so they serialize to the same JSON ({}, {"body":...}, {"type":...,"cash":...}), and ToString as an anonymous object does.

// new { } : a request without parameters.
public sealed class sr
{
	public override string ToString()
	{
		return "{ }";
	}
}

// new { body = ... } : the encrypted JSON text of a request.
public sealed class ss<T>
{
	private readonly T m_body;

	public ss(T body)
	{
		m_body = body;
	}

	public T body
	{
		get { return m_body; }
	}

	public override string ToString()
	{
		return "{ body = " + m_body + " }";
	}
}

// new { type = ..., cash = ... } : C_REVIEW_HISTORY, the history kind (1: gacha, 2: daily clear, 3: battle clear,
// 99: load the history) and its price.
public sealed class su<T1, T2>
{
	private readonly T1 m_type;
	private readonly T2 m_cash;

	public su(T1 type, T2 cash)
	{
		m_type = type;
		m_cash = cash;
	}

	public T1 type
	{
		get { return m_type; }
	}

	public T2 cash
	{
		get { return m_cash; }
	}

	public override string ToString()
	{
		return "{ type = " + m_type + ", cash = " + m_cash + " }";
	}
}
