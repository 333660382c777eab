// The formulas that scripts call (SydaDor.ScriptEngine.ScriptHelper reads this file from the program folder).
// amount: the amount of a net weight at a unit price.
function amount(net, price) { return net * price; }
