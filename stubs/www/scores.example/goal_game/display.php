<rates><rate name="br">1520</rate><rate name="de">1340</rate><rate name="us">980</rate></rates>
