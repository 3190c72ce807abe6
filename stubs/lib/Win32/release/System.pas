{ Stand-in for the Delphi RTL's System unit: only what the documentation needs from it. }
unit System;

interface

type
  TObject = class
  end;

implementation

end.
